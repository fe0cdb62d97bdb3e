using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using InterfaceClass;
using Example;
using Xunit;

// The engine stand-in's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the app as the example's host does: its scenes, frames, taps and typed input.
    /// </summary>
    public static class App
    {
        public static readonly string dataPath = Path.Combine(Path.GetTempPath(), "rc-tests-" + Environment.ProcessId);

        static App()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
            EngineHost.sceneBuilder = Scenes.build;
        }

        /// <summary>
        /// A fresh start on the main menu: no favourites, first-run settings, unpaid.
        /// </summary>
        public static void start(bool paid = false)
        {
            EngineHost.Reset();
            if (Directory.Exists(dataPath))
            {
                Directory.Delete(dataPath, true);
            }
            Directory.CreateDirectory(dataPath);
            Store.BillingService.answersPaid = false;
            SettingParas.isSeniorAccount = false;
            SettingParas.isShowUnit = true;
            SettingParas.Decimal = 2;
            SettingParas.fileName = string.Empty;
            MainManager.nodeID = string.Empty;
            Algorithm.UnitTools.SectionAreaUnit = Algorithm.LengthUnit.cm;
            SceneManager.LoadScene("MainScene");
            Program.frame();
            if (paid)
            {
                // Through the app's own purchase path, with the store answering paid.
                Store.BillingService.answersPaid = true;
                GameObject.Find("GameManager").GetComponent<PurchaseManager>().OnPurchaseClicked();
                SceneManager.LoadScene("MainScene");
                Program.frame();
            }
        }

        /// <summary>
        /// Taps each name in turn, running frames after each as the host does.
        /// </summary>
        public static void tap(params string[] names)
        {
            foreach (string name in names)
            {
                EngineHost.Tap(Program.find(name));
                Program.frame();
            }
        }

        public static void type(string name, string text)
        {
            InputField input = Program.find(name).GetComponent<InputField>();
            input.text = text;
            input.onEndEdit.Invoke(text);
            Program.frame();
        }

        public static void pick(string name, int index)
        {
            Program.find(name).GetComponent<Dropdown>().value = index;
            Program.frame();
        }

        public static void back()
        {
            EngineHost.SetKeyDown(KeyCode.Escape);
            Program.frame();
        }

        public static bool exists(string name)
        {
            try
            {
                Program.find(name);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// The text of a Text or an InputField.
        /// </summary>
        public static string text(string name)
        {
            GameObject obj = Program.find(name);
            InputField input = obj.GetComponent<InputField>();
            return input != null ? input.text : obj.GetComponent<Text>().text;
        }

        public static string result
        {
            get { return text("BottomContainer/Label1"); }
        }

        /// <summary>
        /// The tiles shown in the menu, by name.
        /// </summary>
        public static List<string> tiles
        {
            get
            {
                Transform content = GameObject.Find("Canvas/MainContainer/ScrollRect/Content").transform;
                return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).gameObject.name).ToList();
            }
        }

        /// <summary>
        /// Texts of the toasts now shown.
        /// </summary>
        public static List<string> toasts
        {
            get { return Program.screen().Where(l => l.StartsWith("Canvas/AlertContainer/")).ToList(); }
        }

        public static void noErrors()
        {
            Assert.Empty(EngineHost.exceptions);
        }
    }
}
