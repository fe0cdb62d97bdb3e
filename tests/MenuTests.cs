/*
 * Drives the app through App to check the main menu, favourites, search and page components from
 * the outside, then checks SearchedItemsList directly on bare XML elements. Each UI test begins
 * with App.start, which clears saved files and settings so no test sees another's favourites, and
 * ends with App.noErrors, which requires that no exception reached the engine host. Tiles are
 * compared by object name in child order, and the favourites tile FirstItem heads every menu level
 * these tests see.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using InterfaceClass;
using Example;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main menu (tiles, groups, tables, pages, VIP lock, return), favourites, search, the page
    /// components (image zoom, drag forwarding, dropdown helps) and the search-result ranking rules.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// The label a page scene shows its reference line in; it is absent on the main menu, which
        /// the locked-tile test relies on.
        /// </summary>
        const string pageLabel = "Canvas/MainContainer/ScrollRect/Content/Label";

        /// <summary>
        /// Builds an expected tile list. Every list checked here, whether home, group, table,
        /// search results or favourites, starts with FirstItem, the tile that opens the favourites.
        /// </summary>
        static List<string> items(params string[] names)
        {
            return new[] { "FirstItem" }.Concat(names).ToList();
        }

        // ---- main menu ----

        [Fact]
        public void homeShowsTheTopTilesAfterFavourites()
        {
            App.start();
            // Home with nothing saved shows A1 and A2, which open lists of their own, then the
            // top-level page tiles in menu order.
            Assert.Equal(items("A1", "A2", "12", "13", "14", "15", "161", "162", "163"), App.tiles);
            App.noErrors();
        }

        [Fact]
        public void groupTileOpensItsChildren()
        {
            App.start();
            App.tap("A2");
            // A2 lists its children in menu order: tables 111 and 112, then the C17 and C19 lists.
            Assert.Equal(items("111", "112", "C17", "C19"), App.tiles);
            App.noErrors();
        }

        [Fact]
        public void tableTileListsRowsAndRowOpensItsPage()
        {
            App.start();
            App.tap("A2", "111");
            // A table lists one tile per row, Row0 to Row14, and each row's Label1 shows that
            // row's key value.
            Assert.Equal(items(Enumerable.Range(0, 15).Select(i => "Row" + i).ToArray()), App.tiles);
            Assert.Equal("Φ20", App.text("Row7/Label1"));
            App.tap("Row7");
            // A row opens the calculator scene and fills the page inputs from that row.
            Assert.Equal("GameScene", EngineHost.sceneName);
            // SteelBars row 7: D 20 mm, m 2.47 kg/m.
            Assert.Equal("20", App.text("Item1/Input"));
            Assert.Equal("2.47", App.text("Item5/Input"));
            App.noErrors();
        }

        [Fact]
        public void pageTileOpensItsPageWithTheAtlasPage()
        {
            App.start();
            App.tap("A1", "2-1");
            // Pages listed under A1 open in GameScene3, whose label carries the page's reference
            // line.
            Assert.Equal("GameScene3", EngineHost.sceneName);
            Assert.Equal("《标准图集 16G101-1》 P63：", App.text(pageLabel));
            App.noErrors();
        }

        [Fact]
        public void vipTileIsLockedWhenUnpaid()
        {
            App.start();
            App.tap("A1");
            // Unpaid, a paid-only tile carries a VIPLb child, and tapping it raises the alert
            // instead of opening the page.
            Assert.True(App.exists("7-1/VIPLb"));
            App.tap("7-1");
            Assert.True(App.exists("AlertWindow"));
            // Button1 starts a purchase. App.start left the store answering unpaid, so a toast
            // reports it and the alert closes.
            App.tap("AlertWindow/Button1");
            Assert.Contains(App.toasts, t => t.Contains("购买未完成"));
            Assert.False(App.exists("AlertWindow"));
            // A second tap alerts again because the refusal is not remembered; the scene stays on
            // the menu and no page label appears.
            App.tap("7-1");
            Assert.True(App.exists("AlertWindow"));
            Assert.Equal("MainScene", EngineHost.sceneName);
            Assert.False(App.exists(pageLabel));
            App.noErrors();
        }

        [Fact]
        public void vipTileOpensWhenPaid()
        {
            // start(paid: true) buys through the app's own purchase path, so the lock label goes
            // and the tile opens its page with no alert.
            App.start(paid: true);
            App.tap("A1");
            Assert.False(App.exists("7-1/VIPLb"));
            App.tap("7-1");
            Assert.False(App.exists("AlertWindow"));
            Assert.Equal("《标准图集 16G101-3》 P67：", App.text(pageLabel));
            App.noErrors();
        }

        [Fact]
        public void returnShowsTheListHoldingThePage()
        {
            App.start();
            App.tap("A2", "111", "Row7");
            // Escape from a row's page returns to the list that held its table, A2's children, and
            // not to the table's rows.
            App.back();
            Assert.Equal("MainScene", EngineHost.sceneName);
            Assert.Equal(items("111", "112", "C17", "C19"), App.tiles);
            // ReturnBtn on a page leads to the same list Escape does. Escape on A2's list then
            // goes up to home.
            App.tap("111", "Row0", "ReturnBtn");
            Assert.Equal(items("111", "112", "C17", "C19"), App.tiles);
            App.back();
            Assert.Equal(items("A1", "A2", "12", "13", "14", "15", "161", "162", "163"), App.tiles);
            App.noErrors();
        }

        // ---- favourites ----

        [Fact]
        public void favouriteReopensWithItsInputs()
        {
            App.start();
            App.tap("161");
            // Page 161's first input is typed, then the page is saved under a name and the
            // favourites list is opened from the menu.
            App.type("Item0/Input", "25");
            App.type("SaveInput", "锚固d25");
            App.tap("SaveBtn", "ReturnBtn", "FirstItem");
            // The one saved favourite shows as Fav0, labelled with the name typed into SaveInput.
            Assert.Equal(items("Fav0"), App.tiles);
            Assert.Equal("锚固d25", App.text("Fav0/Label1"));
            App.tap("Fav0");
            Assert.Equal("GameScene", EngineHost.sceneName);
            // Reopening the favourite restores the typed input and raises the load toast.
            Assert.Equal("25", App.text("Item0/Input"));
            Assert.Contains(App.toasts, t => t.Contains("文件已加载成功"));
            App.noErrors();
        }

        [Fact]
        public void favouriteReopensItsTableRow()
        {
            App.start();
            App.tap("A2", "111", "Row7");
            App.type("SaveInput", "Φ20");
            App.tap("SaveBtn", "ReturnBtn");
            // Another row opened since, so only the saved row index can bring back D 20.
            App.tap("111", "Row0");
            // Row0 fills D with 6, replacing the 20 that Row7 set.
            Assert.Equal("6", App.text("Item1/Input"));
            App.tap("ReturnBtn", "FirstItem", "Fav0");
            // Fav0 brings back Row7's values even though Row0 was the last row opened.
            Assert.Equal("20", App.text("Item1/Input"));
            Assert.Equal("2.47", App.text("Item5/Input"));
            App.noErrors();
        }

        // ---- search ----

        [Fact]
        public void searchRanksTilesByMatchingCharacters()
        {
            App.start();
            App.type("SearchInput", "锚固长度");
            // 4 of 4 characters: 18-1 受拉钢筋锚固长度, 161 基本锚固长度, 162 锚固长度 (menu order);
            // 2: 163 搭接长度; 1 (度): 110-1, 172, 173 弯折量度差, 191 等强度代换, 12 钢筋强度, 13 混凝土强度,
            // 14 保护层厚度 — eleven in all, so the last of the lowest (14) falls past the cap of 10.
            Assert.Equal(items("18-1", "161", "162", "163", "110-1", "172", "173", "191", "12", "13"), App.tiles);
            // Emptying the search box brings back the home tiles, so results replace the menu list
            // rather than adding to it.
            App.type("SearchInput", string.Empty);
            Assert.Equal(items("A1", "A2", "12", "13", "14", "15", "161", "162", "163"), App.tiles);
            App.noErrors();
        }

        // ---- page components ----

        [Theory]
        [InlineData("15")]
        public void pinchWidensTheDetailImage(string taps)
        {
            App.start();
            // Taps come space-separated so that one inline value can hold a whole path; "15" is a
            // single tap.
            App.tap(taps.Split(' '));
            GameObject image = Program.find("Item1/Image");
            // Width before the pinch, after the page has fitted the image.
            float width = ((RectTransform)image.transform).rect.width;
            Program.pinch(image, 2);
            // Fitted width 1080 − 20 = 1060; each spreading frame adds 0.1 × 100 = 10.
            Assert.Equal(1060f, width);
            // After the pinch the width is the fitted 1060 plus two steps of 10.
            Assert.Equal(1080f, ((RectTransform)image.transform).rect.width);
            App.noErrors();
        }

        [Fact]
        public void dragOverAnInputScrollsTheList()
        {
            App.start();
            App.tap("161");
            RectTransform content = GameSceneFactory.scrollRect.content;
            Vector2 before = content.anchoredPosition;
            EngineHost.Drag(Program.find("Item0/Input"), new Vector2(0, 120));
            // The InputField takes drags itself, so the content moving by the full 120 shows the
            // drag reached the page's ScrollRect, which adds delta.y to the content's anchored
            // position.
            Assert.Equal(before.y + 120, content.anchoredPosition.y);
            App.noErrors();
        }

        [Fact]
        public void environmentDropdownShowsItsHelps()
        {
            App.start();
            App.tap("14", "Row0", "Item0/Dropdown");
            // The open list's content keeps the inactive template item as child 0, then one item
            // per option: 8 children mean 7 options, with children 1 and 7 the first and last.
            Transform list = Program.find("Item0/Dropdown/Dropdown List/Viewport/Content").transform;
            Assert.Equal(8, list.childCount);
            // Each option item carries a Label1 help line besides its option text.
            Assert.Equal("室内干燥；无侵蚀性静水浸没", list.GetChild(1).Find("Label1").GetComponent<Text>().text);
            Assert.Equal("受人为或自然的侵蚀性物质影响", list.GetChild(7).Find("Label1").GetComponent<Text>().text);
            App.noErrors();
        }

        // ---- search ranking rules ----

        static SearchedItem item(string name, int degree)
        {
            // A bare element whose name tags the item, so names() can read the order back.
            return new SearchedItem(new XmlDocument().CreateElement(name), degree);
        }

        static List<string> names(SearchedItemsList list)
        {
            return list.searchedItems.Select(i => i.node.Name).ToList();
        }

        [Fact]
        public void searchedItemsRankHigherDegreeFirstKeepingArrivalOrder()
        {
            // Higher degree ranks first, and among equal degrees the earlier arrival stays ahead:
            // b precedes d, and a precedes e.
            SearchedItemsList list = new SearchedItemsList();
            list.addSearchedNode(item("a", 1));
            list.addSearchedNode(item("b", 3));
            list.addSearchedNode(item("c", 2));
            list.addSearchedNode(item("d", 3));
            list.addSearchedNode(item("e", 1));
            Assert.Equal(new[] { "b", "d", "c", "a", "e" }, names(list));
        }

        [Theory]
        [InlineData(false, 10)]
        [InlineData(true, 20)]
        public void searchedItemsAreCappedDroppingTheLowest(bool second, int cap)
        {
            SearchedItemsList list = new SearchedItemsList();
            // addSearchedNode holds at most 10 items and addSearchedNode2 at most 20; both go
            // through the same checks.
            System.Action<SearchedItem> add = second ? list.addSearchedNode2 : list.addSearchedNode;
            for (int i = 0; i < cap; i++)
            {
                add(item("n" + i, 2));
            }
            // With the list full of degree 2, neither a lower nor an equal degree gets in. Count
            // stays at cap, and the last arrival n(cap−1) is still last.
            add(item("low", 1));
            add(item("equal", 2));
            Assert.Equal(cap, list.count);
            Assert.Equal("n" + (cap - 1), names(list).Last());
            // A higher degree enters at the front and pushes out the last item. With cap 10 the
            // list becomes high, n0 … n8.
            add(item("high", 5));
            List<string> expected = new[] { "high" }.Concat(Enumerable.Range(0, cap - 1).Select(i => "n" + i)).ToList();
            Assert.Equal(expected, names(list));
        }
    }
}
