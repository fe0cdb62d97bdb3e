/*
 * Opens each page the way a user would, as a script of menu taps, typed inputs and dropdown picks.
 * It then checks what the page shows, the result line under BottomContainer/Label1, the toasts
 * raised and the favourite file written. Every test starts fresh through App.start, paid or unpaid
 * as the case needs, so decimals sit at 2, units are shown and the data folder is empty. Results
 * appear at the page's decimal setting with trailing zeros dropped, so 704.90 shows as 704.9.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a page, through the menu taps and the page's own inputs and buttons.
    /// Expected numbers are worked by hand from GB50010-2010.
    /// </summary>
    public class PageTests
    {
        /// <summary>
        /// Runs "a;b;c": NAME=TEXT types, NAME#INDEX picks, NAME taps.
        /// </summary>
        static void run(string script)
        {
            // Steps split on ';' and are classed by the first mark found. '=' is checked before
            // '#', so a typed text may contain '#', and a step with neither mark is a tap.
            foreach (string step in script.Split(';'))
            {
                if (step.Contains('='))
                {
                    // Only the first two parts are used, so any text after a second '=' is not
                    // typed.
                    string[] p = step.Split('=');
                    App.type(p[0], p[1]);
                }
                else if (step.Contains('#'))
                {
                    string[] p = step.Split('#');
                    // The index goes through Dropdown.value, which clamps it to the option range
                    // and fires onValueChanged only when it differs from the current value.
                    App.pick(p[0], int.Parse(p[1]));
                }
                else
                {
                    App.tap(step);
                }
            }
        }

        /// <summary>
        /// Matches a substring of any toast now shown, since each toast line starts with its
        /// Canvas/AlertContainer path before the text.
        /// </summary>
        static bool toast(string text)
        {
            return App.toasts.Any(t => t.Contains(text));
        }

        /// <summary>
        /// Covers every detail page: A1's pages, 15 and 171. Paid is set for 6-1, 7-1 and 171, and
        /// currentName is empty for the two pages not opened from A1's list.
        /// </summary>
        [Theory]
        [InlineData("A1;2-1", false, "2-1", "2-1")]
        [InlineData("A1;3-1", false, "3-1", "3-1")]
        [InlineData("A1;4-1", false, "4-1", "4-1")]
        [InlineData("A1;5-1", false, "5-1", "5-1")]
        [InlineData("A1;6-1", true, "6-1", "6-1")]
        [InlineData("A1;7-1", true, "7-1", "7-1")]
        [InlineData("A1;18-1", false, "18-1", "18-1")]
        [InlineData("A1;110-1", false, "110-1", "110-1")]
        [InlineData("15", false, "15", "")]
        [InlineData("A2;C17;171", true, "171", "")]
        public void detailPageOpensAndSavesFavourite(string path, bool paid, string type, string currentName)
        {
            App.start(paid);
            run(path);
            Assert.True(App.exists("Item1/Image"));
            App.type("SaveInput", "my fav");
            App.tap("SaveBtn");

            Assert.True(toast("收藏成功"));
            // App.start emptied the data folder, so the save must have written exactly one XML
            // file, named from the page type followed by a dot.
            string file = Assert.Single(Directory.GetFiles(App.dataPath, "*.xml"));
            Assert.StartsWith(type + ".", Path.GetFileName(file));
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement root = doc.DocumentElement;
            // The root records the typed name, the page type, the scene to reopen (GameScene3 in
            // every case here) and the current name.
            Assert.Equal("SaveFile", root.Name);
            Assert.Equal("my fav", root.GetAttribute("FileName"));
            Assert.Equal(type, root.GetAttribute("Type"));
            Assert.Equal("GameScene3", root.GetAttribute("Scene"));
            Assert.Equal(currentName, root.GetAttribute("CurrentName"));
            App.noErrors();
        }

        // GB50010-2010 table 4.2.2-1 (fyk, fstk), 4.2.3-1 (fy, fy'), 4.2.5 (Es).
        [Theory]
        [InlineData("Row6", "HRB500", "500", "630", "435", "410", "2.00E5")]
        public void steelGradeRowShowsItsValues(string row, string name, string fyk, string fstk, string fy, string fyc, string es)
        {
            App.start();
            run("12;" + row);
            // Items 0 to 5 show name, fyk, fstk, fy, fy' and Es in that order, with Es in E
            // notation.
            Assert.Equal(name, App.text("Item0/Input"));
            Assert.Equal(fyk, App.text("Item1/Input"));
            Assert.Equal(fstk, App.text("Item2/Input"));
            Assert.Equal(fy, App.text("Item3/Input"));
            Assert.Equal(fyc, App.text("Item4/Input"));
            Assert.Equal(es, App.text("Item5/Input"));
            App.noErrors();
        }

        [Fact]
        public void concreteGradeRowShowsItsValues()
        {
            // C30, GB50010-2010 tables 4.1.3-1/-2, 4.1.4-1/-2, 4.1.5, 4.1.6.
            App.start();
            run("13;Row3");
            // Item0 to Item6 hold the grade name, then its values in the listed order, with the
            // moduli in E notation at two decimals.
            string[] expected = { "C30", "20.1", "2.01", "14.3", "1.43", "3.00E4", "1.30E4" };
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i], App.text("Item" + i + "/Input"));
            }
            App.noErrors();
        }

        [Fact]
        public void barPropertiesWeightSlendernessAndMovedInertia()
        {
            // D 20: A = π·20²/4 = 314.16 mm²; I = π·2⁴/64 = 0.785 cm⁴; i = d/4 = 0.5 cm; W = π·2³/32 = 0.785 cm³.
            App.start(paid: true);
            run("A2;111;Row7");
            Assert.Equal("20", App.text("Item1/Input"));
            Assert.Equal("314.16", App.text("Item3/Input"));
            Assert.Equal("mm²", App.text("Item3/Label2"));
            Assert.Equal("2.47", App.text("Item5/Input"));
            // Items 8, 9 and 12 show 0.785 rounded to 0.79 at 2 decimals.
            Assert.Equal("0.79", App.text("Item8/Input"));
            Assert.Equal("0.79", App.text("Item9/Input"));
            Assert.Equal("0.5", App.text("Item10/Input"));
            Assert.Equal("0.79", App.text("Item12/Input"));

            // 10 m × 2.47 kg/m × 5 = 123.5 kg = 0.1235 t.
            run("Item17/Input=10;Item18/Input=5;CalculateBtn");
            Assert.Contains("123.5kg", App.result);
            // The tonnes figure is rounded to 2 decimals too: 0.1235 gives 0.12.
            Assert.Contains("0.12吨", App.result);

            // λ = Lo·100/i = 3×100/0.5 = 600.
            run("Item15/Dropdown#1;Item17/Input=3;CalculateBtn");
            // Option 1 of Item15 switches to slenderness, which needs only the length, so Item18's
            // input goes away.
            Assert.False(App.exists("Item18/Input"));
            Assert.EndsWith("= 600", App.result);

            // I' = I + A·c² = 0.785 + 3.1416×10² = 314.94 cm⁴.
            run("Item15/Dropdown#2;Item17/Input=10;CalculateBtn");
            // 0.785 + 314.159 = 314.944, shown as 314.94.
            Assert.Contains("314.94cm^4", App.result);
            App.noErrors();
        }

        [Fact]
        public void hotRolledBarPropertiesAndWeight()
        {
            // Φ20 of GB/T 1499.2: d1 19.3, h 1.7, A = π·2²/4 = 3.14 cm², 2.47 kg/m; I 0.79 cm⁴, i 0.5 cm.
            App.start(paid: true);
            run("A2;112;Row7");
            // Index i holds Item(i+1); a null skips an item the test does not check.
            string[] expected = { "20", "19.3", "1.7", null, "3.14", null, "2.47", null, null, "0.79", "0.79", "0.5", "0.5" };
            for (int i = 0; i < expected.Length; i++)
            {
                if (expected[i] != null)
                {
                    Assert.Equal(expected[i], App.text("Item" + (i + 1) + "/Input"));
                }
            }
            // 6 m × 2.47 × 10 = 148.2 kg = 0.1482 t.
            run("Item19/Input=6;Item20/Input=10;CalculateBtn");
            Assert.Contains("148.2kg", App.result);
            // 0.1482 t rounds up to 0.15 at 2 decimals.
            Assert.Contains("0.15吨", App.result);
            App.noErrors();
        }

        [Fact]
        public void coverIsCalculated()
        {
            // 二a, beam: table 8.2.1 gives 25 mm; C25 (≤ C25) adds 5 mm; d 20 < 30: c = 30 mm.
            App.start();
            run("14;Row1;Item1/Dropdown#1;CalculateBtn");
            // Option 1 of the environment dropdown is shown in the dropdown's caption Label.
            Assert.Equal("二a", App.text("Item0/Dropdown/Label"));
            // The result gives the table value plus the grade addition, then the total on a new
            // line.
            Assert.Equal("25+5\n=30mm", App.result);
            App.noErrors();
        }

        [Theory]
        // ll = ζl·la, ζl 1.4 at 50 %; la = lab = 0.14×300/1.27×20 = 661.42; ll = 925.98 mm.
        [InlineData("163;Item1/Input=50;Item2/Dropdown#4", true, "ll = 925.98mm")]
        // 90°, d 20, R 50: 2(R+d)·tan45° − π(R+d/2)/2 = 140 − 30π = 45.75 mm.
        [InlineData("A2;C17;172;Row3;Item2/Input=50", true, "Δ = 45.75mm")]
        // 90°, d 20, R 40: 2R·tan45° − π(R+d/2)/2 = 80 − 25π = 1.46 mm.
        [InlineData("A2;C17;173;Row3", true, "Δ = 1.46mm")]
        // 4Φ20 HRB335 (376.99 kN) → Φ18 HRB400: π·18²/4×360 = 91.61 kN a bar; 4 give 366.4 kN < F1, 5 needed.
        [InlineData("A2;C19;191;Item5/Input=18;Item7/Dropdown#2", false, "不满足等强度代换\n需 n2 ≥ 5根")]
        // 4Φ20 → Φ22: 4×20²/22² = 3.31, so 4 bars; 3 do not hold.
        [InlineData("A2;C19;192;Item3/Input=3", true, "不满足等面积代换\n需 n2 ≥ 4根")]
        // Φ20@200 HRB335 → Φ22 HRB400: s2 ≤ 200×22²×360/(20²×300) = 290.4 mm.
        [InlineData("A2;C19;193;Item5/Dropdown#2", true, "s2 ≤ 290.4mm")]
        public void calculatorComputesItsResult(string path, bool paid, string expected)
        {
            App.start(paid);
            run(path + ";CalculateBtn");
            // Contains is used, so each expected text need only appear inside a longer result.
            Assert.Contains(expected, App.result);
            // No format-error toast means every typed input parsed.
            Assert.False(toast("有数据格式错误"));
            App.noErrors();
        }

        [Fact]
        public void extendShowsTheFullWorkingAndShrinksBack()
        {
            // Non-seismic, d 28, HRB400, C30, epoxy: lab = 0.14×360/1.43×28 = 986.85;
            // ζa = 1.10 (d > 25) × 1.25 (epoxy) = 1.375; la = 1356.92 mm.
            App.start(paid: true);
            run("162;Item0/Input=28;Item1/Dropdown#4;Item2/Dropdown#2;Item4/Dropdown#3;Item6/Dropdown#0;CalculateBtn");
            Assert.Contains("la = 1356.92mm", App.result);
            // Item6 option 0 is the non-seismic case, so no laE line appears.
            Assert.DoesNotContain("laE", App.result);

            // The extend button swaps the page's list for ScrollRect2, whose input holds the full
            // working. A second tap swaps back and keeps the short result.
            App.tap("BottomContainer/Button");
            Assert.False(App.exists("MainContainer/ScrollRect"));
            string working = App.text("ScrollRect2/Content/Input");
            Assert.Contains("986.85", working);
            Assert.Contains("1.375", working);
            Assert.Contains("1356.92", working);

            App.tap("BottomContainer/Button");
            Assert.True(App.exists("MainContainer/ScrollRect"));
            Assert.False(App.exists("ScrollRect2"));
            Assert.Contains("la = 1356.92mm", App.result);
            App.noErrors();
        }

        [Fact]
        public void clearEmptiesInputsAndResult()
        {
            App.start(paid: true);
            run("A2;C17;172;Row3;CalculateBtn");
            // Row3 filled the inputs, so a result exists before ClearBtn empties it.
            Assert.NotEqual(string.Empty, App.result);
            App.tap("ClearBtn");
            Assert.Equal(string.Empty, App.text("Item0/Input"));
            Assert.Equal(string.Empty, App.text("Item1/Input"));
            Assert.Equal(string.Empty, App.text("Item2/Input"));
            Assert.Equal(string.Empty, App.result);
            App.noErrors();
        }

        [Fact]
        public void unitToggleHidesUnitLabels()
        {
            App.start();
            run("A2;C19;191");
            Assert.True(App.exists("Item0/Label2"));
            // SetBtn opens the settings popup. Its Pop0 toggle flips unit display, which App.start
            // left on, removing every Label2 while the inputs stay.
            run("SetBtn;Pop0/Toggle");
            Assert.False(App.exists("Item0/Label2"));
            Assert.False(App.exists("Item5/Label2"));
            Assert.True(App.exists("Item0/Input"));
            Assert.True(toast("参数设置成功"));
            App.noErrors();
        }

        [Fact]
        public void decimalsChangeTheResult()
        {
            // d 20, HRB400, C30: lab = 0.14×360/1.43×20 = 704.90 mm → 705 mm at 0 decimals.
            App.start();
            run("161;Item0/Input=20;Item2/Dropdown#2;Item4/Dropdown#3;CalculateBtn");
            Assert.Contains("lab = 704.9mm", App.result);
            // Pop1 sets the decimal count; at 0, 704.90 rounds to 705 on the next calculation.
            run("SetBtn;Pop1/Input=0;CalculateBtn");
            Assert.Contains("lab = 705mm", App.result);
            App.noErrors();
        }

        [Theory]
        [InlineData("A2;112;Row7")]
        [InlineData("12;Row3")]
        [InlineData("13;Row3")]
        [InlineData("14;Row0")]
        [InlineData("163")]
        [InlineData("A2;C17;172;Row3")]
        [InlineData("A2;C17;173;Row3")]
        public void outOfRangeDecimalsAreRefused(string path)
        {
            App.start(paid: true);
            // 11 is past the 0 to 10 range, so a toast refuses it and the field goes back to the 2
            // that App.start set.
            run(path + ";SetBtn;Pop1/Input=11");
            Assert.True(toast("小数位限制在0~10"));
            Assert.Equal("2", App.text("Pop1/Input"));
            App.noErrors();
        }

        [Theory]
        [InlineData("162")]
        [InlineData("163")]
        [InlineData("A2;C19;192")]
        [InlineData("A2;C19;193")]
        public void unpaidCalculatorAsksToBuyAndGivesNoResult(string path)
        {
            App.start();
            // Unpaid, CalculateBtn raises the purchase alert. The store answers unpaid, so the
            // alert closes with a toast and the result stays empty.
            run(path + ";CalculateBtn");
            Assert.True(App.exists("AlertWindow/Button1"));
            App.tap("AlertWindow/Button1");
            Assert.True(toast("购买未完成"));
            Assert.False(App.exists("AlertWindow"));
            Assert.Equal(string.Empty, App.result);
            // The extend button asks to buy in the same way and throws nothing.
            App.tap("BottomContainer/Button");
            Assert.True(App.exists("AlertWindow/Button1"));
            App.noErrors();
        }

        [Fact]
        public void unparsableInputWarnsAndCountsAsZero()
        {
            // 90°, d "abc" → 0, R 40: 2×40×tan45° − π×40/2 = 80 − 62.83 = 17.17 mm.
            App.start(paid: true);
            // The unparsable diameter raises the format-error toast, yet the calculation still
            // runs with d as 0.
            run("A2;C17;172;Row3;Item1/Input=abc;CalculateBtn");
            Assert.True(toast("有数据格式错误"));
            Assert.Contains("Δ = 17.17mm", App.result);
            App.noErrors();
        }
    }
}
