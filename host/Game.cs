using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The game as a player sees it: start it, act on the screen, read the screen back. The typed
    /// commands of Program and the tests both go through here. Acting doesn't step time, except
    /// for the frames a gesture takes; Wait does.
    /// </summary>
    public static class Game
    {
        private static int logMark;

        /// <summary>
        /// Starts the game afresh: the engine is reset (saved prefs stay), the device language set
        /// when given (a SystemLanguage name), "Boot" loaded, and frames run until "Main" shows,
        /// then one more second.
        /// </summary>
        public static void Launch(string language = null)
        {
            EngineLoop.Reset();
            logMark = 0;
            if (language != null)
            {
                Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language, true);
            }
            Scenes.Register();
            SceneManager.LoadScene("Boot");
            for (int frame = 0; SceneManager.GetActiveScene().name != "Main"; frame++)
            {
                if (frame > 300)
                {
                    throw new InvalidOperationException("Main was not shown after 10 seconds");
                }
                EngineLoop.Step();
            }
            EngineLoop.Run(1f);
        }

        /// <summary>
        /// Clicks the topmost visible button named or labelled so, or the stage cell of that
        /// number; one under a full-screen backdrop or mask can't be reached.
        /// </summary>
        public static void Tap(string name)
        {
            logMark = Debug.Logs.Count;
            var matches = ScreenPrinter.Buttons()
                .Where(b => b.Label == name || ScreenPrinter.Name(b.Button.gameObject) == name)
                .ToList();
            if (matches.Count == 0)
            {
                throw new ArgumentException("No visible button " + name);
            }
            var match = matches.LastOrDefault(b => !b.Covered);
            if (match.Button == null)
            {
                throw new ArgumentException("Button " + name + " is covered");
            }
            match.Button.Click();
        }

        /// <summary>A finger down on the first panel, moved through the others a frame each, then lifted.</summary>
        public static void Draw(params string[] panels)
        {
            logMark = Debug.Logs.Count;
            var visible = ScreenPrinter.Panels();
            var points = new List<Vector2>();
            foreach (var name in panels)
            {
                var panel = visible.FirstOrDefault(p => p.name == name);
                if (panel == null)
                {
                    throw new ArgumentException("No visible panel " + name);
                }
                points.Add(Camera.main.WorldToScreenPoint(panel.transform.position));
            }
            if (points.Count == 0)
            {
                return;
            }
            Touch(points[0], TouchPhase.Began);
            Touch(points[0], TouchPhase.Stationary);
            foreach (var point in points.Skip(1))
            {
                Touch(point, TouchPhase.Moved);
            }
            Touch(points[points.Count - 1], TouchPhase.Ended);
            Input.ClearTouch();
        }

        /// <summary>Drags the main pages half a screen: "left" shows the next page, "right" the one before.</summary>
        public static void Swipe(string direction)
        {
            logMark = Debug.Logs.Count;
            if (direction != "left" && direction != "right")
            {
                throw new ArgumentException("Swipe left or right, not " + direction);
            }
            var snap = UnityEngine.Object.FindObjectOfType(typeof(fill.ScrollRectSnap)) as fill.ScrollRectSnap;
            if (snap == null)
            {
                throw new ArgumentException("Nothing to swipe here");
            }
            if (ScreenPrinter.IsCovered(snap.gameObject))
            {
                throw new ArgumentException("The pages are covered");
            }
            // Half the view's width, in four frames.
            var width = ((RectTransform)snap.transform).sizeDelta.x;
            var step = (direction == "left" ? -width : width) / 8f;
            var drag = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
            snap.OnBeginDrag(drag);
            for (int i = 0; i < 4; i++)
            {
                drag.delta = new Vector2(step, 0);
                drag.position += drag.delta;
                snap.OnDrag(drag);
                EngineLoop.Step();
            }
            snap.OnEndDrag(drag);
        }

        public static void Wait(float seconds)
        {
            logMark = Debug.Logs.Count;
            EngineLoop.Run(seconds);
        }

        /// <summary>The app goes to the background.</summary>
        public static void Pause()
        {
            logMark = Debug.Logs.Count;
            EngineLoop.SetApplicationPause(true);
        }

        /// <summary>The app comes back from the background.</summary>
        public static void Resume()
        {
            logMark = Debug.Logs.Count;
            EngineLoop.SetApplicationPause(false);
        }

        /// <summary>Saves the prefs, as closing the app does.</summary>
        public static void Quit()
        {
            EngineLoop.Quit();
        }

        /// <summary>
        /// The screen, a line each: "scene NAME", the main pages' "page N/5", then in drawing order
        /// the visible texts ("text LABEL: TEXT"), buttons ("button LABEL", with "[x]" when not
        /// interactable and "[covered]" under a backdrop or mask) and panels ("panel NAME
        /// empty|hint|filled"), the stage cells by state ("cells open: 2-4"), and "log LINE" for
        /// each Debug.Log since the last action.
        /// </summary>
        public static string ScreenText()
        {
            return string.Join(Environment.NewLine, ScreenPrinter.Lines(logMark));
        }

        private static void Touch(Vector2 point, TouchPhase phase)
        {
            Input.SetTouch(point, phase);
            EngineLoop.Step();
        }
    }
}
