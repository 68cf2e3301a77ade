/*
 * Turns the active object tree into the lines that ScreenText prints and the button list that Tap
 * searches. Visible walks the roots depth first, drops inactive subtrees, stops at stage cells and
 * puts dialog roots last, so list order is drawing order. Covered then marks what lies before each
 * visible backdrop or mask in its scope. Lines, Buttons and IsCovered each rebuild both lists on
 * every call, so each answer describes the tree as it is at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using fill;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Reads the screen off the object tree: what is active in the hierarchy is visible. Objects
    /// are named by label: the nearest owner (an ancestor holding one of the game's components),
    /// a slash, then the object's own name, both without "(Clone)".
    /// </summary>
    internal static class ScreenPrinter
    {
        /// <summary>
        /// Full-screen images: each covers what is drawn before it under the same parent, or the
        /// whole screen drawn before it when that parent is a root.
        /// </summary>
        private static readonly string[] Covers =
        {
            "blackBackGround", "blackBackGroundTopMost", "halfTransparentMask",
        };

        public static List<string> Lines(int logsFrom)
        {
            // After the scene line come the per-object lines in drawing order, then the grouped
            // stage cells, then the log lines. One object can add several lines, such as a button
            // line and a text line.
            var lines = new List<string> { "scene " + SceneManager.GetActiveScene().name };
            var cells = new List<StageSelectCell>();
            var visible = Visible();
            var covered = Covered(visible);
            foreach (var go in visible)
            {
                // A stage cell prints no button or text line of its own: it is only collected, and
                // Visit never reached its children.
                var cell = go.GetComponent<StageSelectCell>();
                if (cell != null)
                {
                    cells.Add(cell);
                    continue;
                }
                var snap = go.GetComponent<ScrollRectSnap>();
                if (snap != null)
                {
                    // GetPageIndex counts from 0, so the title page prints as "page 1/5".
                    lines.Add("page " + (snap.GetPageIndex() + 1) + "/" + snap.sceneCount);
                }
                var panel = go.GetComponent<Panel>();
                if (panel != null)
                {
                    lines.Add("panel " + go.name + " " + PanelState(go.GetComponent<SpriteRenderer>().color));
                }
                var button = go.GetComponent<Button>();
                if (button != null)
                {
                    // A disabled button under a mask prints as "button PAGE/Level1 [x] [covered]".
                    lines.Add("button " + Label(go) + (button.interactable ? string.Empty : " [x]")
                        + (covered.Contains(go) ? " [covered]" : string.Empty));
                }
                var text = go.GetComponent<Text>();
                // Disabled or empty texts are skipped, and line breaks become spaces so that each
                // item stays on one line.
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    lines.Add("text " + Label(go) + ": " + text.text.Replace("\n", " "));
                }
            }
            // The four checks are independent, so a cell can appear in more than one group: a
            // cleared cell with a hint mark is listed under both "clear" and "hint".
            if (cells.Count > 0)
            {
                AddCells(lines, "clear", cells.Where(c => Shown(c, "surfaceCleard")));
                AddCells(lines, "open", cells.Where(c => Shown(c, "surfaceOpen")));
                AddCells(lines, "locked", cells.Where(c => Shown(c, "surfaceLocked")));
                AddCells(lines, "hint", cells.Where(c => Shown(c, "hintMark") || Shown(c, "iconPresent")));
            }
            // logsFrom is the log count that the last action recorded, so only logs written since
            // then are listed.
            lines.AddRange(Debug.Logs.Skip(logsFrom).Select(log => "log " + log));
            return lines;
        }

        /// <summary>The visible buttons, topmost (latest) last; a stage cell is named by its number.</summary>
        public static List<(string Label, Button Button, bool Covered)> Buttons()
        {
            var visible = Visible();
            var covered = Covered(visible);
            // Entries keep Visible's order, so Tap's last uncovered match is the topmost one.
            return visible.Where(go => go.GetComponent<Button>() != null)
                .Select(go =>
                {
                    var cell = go.GetComponent<StageSelectCell>();
                    // A cell is labelled by its stage number, so "tap 3" clicks stage 3.
                    return (cell != null ? cell.GetStageNUmber().ToString() : Label(go), go.GetComponent<Button>(),
                        covered.Contains(go));
                })
                .ToList();
        }

        /// <summary>Whether a full-screen backdrop or mask lies over the object.</summary>
        public static bool IsCovered(GameObject go)
        {
            return Covered(Visible()).Contains(go);
        }

        public static List<Panel> Panels()
        {
            // Found by tag and not through Visible.
            return GameObject.FindGameObjectsWithTag("Panel").Select(go => go.GetComponent<Panel>()).ToList();
        }

        public static string Name(GameObject go)
        {
            // Every "(Clone)" in the name is removed, not only a trailing one.
            return go.name.Replace("(Clone)", string.Empty);
        }

        public static string Label(GameObject go)
        {
            for (var parent = go.transform.parent; parent != null; parent = parent.parent)
            {
                // The first ancestor that holds any MonoBehaviour from the game's assembly is the
                // owner. A Level1 button sits under objContent, which has none, inside a mode page
                // that holds LevelButtons, so it reads "PAGE/Level1".
                if (parent.GetComponents<MonoBehaviour>().Any(c => c.GetType().Assembly == typeof(Panel).Assembly))
                {
                    return Name(parent.gameObject) + "/" + Name(go);
                }
            }
            return Name(go);
        }

        /// <summary>In creation order, but the dialogs last: they show on top.</summary>
        private static IEnumerable<Transform> Roots()
        {
            // OrderBy is stable and false sorts before true, so the other roots keep their order
            // and the DialogManager root comes last.
            return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)
                .OrderBy(t => t.GetComponent<DialogManager>() != null);
        }

        /// <summary>The active objects in drawing order, depth first; a stage cell stands for its children.</summary>
        private static List<GameObject> Visible()
        {
            var visible = new List<GameObject>();
            foreach (var root in Roots())
            {
                Visit(root, visible);
            }
            return visible;
        }

        private static void Visit(Transform transform, List<GameObject> visible)
        {
            // An inactive object ends the walk for its whole subtree, so a child shows only when
            // every ancestor is active as well.
            if (!transform.gameObject.activeSelf)
            {
                return;
            }
            visible.Add(transform.gameObject);
            if (transform.GetComponent<StageSelectCell>() != null)
            {
                return;
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                Visit(transform.GetChild(i), visible);
            }
        }

        private static HashSet<GameObject> Covered(List<GameObject> visible)
        {
            var covered = new HashSet<GameObject>();
            for (int j = 0; j < visible.Count; j++)
            {
                // Covers are found by exact object name, and only visible ones count, because the
                // list holds only active objects.
                if (!Covers.Contains(visible[j].name))
                {
                    continue;
                }
                // If the cover is a root or the child of a root, it covers everything drawn before
                // it; otherwise it covers only the earlier objects under its own parent. A shown
                // halfTransparentMask on a mode page covers that page's objContent and level
                // buttons. The lock panel comes after the mask, so it stays uncovered.
                var scope = visible[j].transform.parent;
                var all = scope == null || scope.parent == null;
                // Only objects before the cover are marked, so the cover itself and anything drawn
                // after it stay uncovered.
                for (int i = 0; i < j; i++)
                {
                    if (all || Within(visible[i].transform, scope))
                    {
                        covered.Add(visible[i]);
                    }
                }
            }
            return covered;
        }

        private static bool Within(Transform transform, Transform ancestor)
        {
            // The walk starts at the transform itself, so the scope object counts as within
            // itself.
            for (; transform != null; transform = transform.parent)
            {
                if (transform == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Panel shows no state of its own: its colour is the panel colour, the hint colour or
        /// neither.
        /// </summary>
        private static string PanelState(Color color)
        {
            // This needs GameController.Instance, so panel states can only be read where a
            // GameController exists.
            var filled = GameController.Instance.PanelColor;
            // The filled check comes first, so a hint colour equal to the panel colour reads as
            // "filled".
            if (Same(color, filled))
            {
                return "filled";
            }
            return Same(color, ColorUtil.hint(filled)) ? "hint" : "empty";
        }

        private static bool Same(Color a, Color b)
        {
            // The four channel differences are summed, and a total under 0.001 counts as the same
            // colour, so float rounding doesn't break the match.
            return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) + Mathf.Abs(a.a - b.a) < 0.001f;
        }

        private static bool Shown(StageSelectCell cell, string field)
        {
            // Only the field object's own active flag is read, not its ancestors', because the
            // cell's children never pass through Visible.
            return UiBuilder.Get<GameObject>(cell, field).activeSelf;
        }

        /// <summary>Stage numbers in runs, e.g. "cells open: 2-4, 9".</summary>
        private static void AddCells(List<string> lines, string state, IEnumerable<StageSelectCell> cells)
        {
            var numbers = cells.Select(c => c.GetStageNUmber()).OrderBy(n => n).ToList();
            var runs = new List<string>();
            for (int i = 0; i < numbers.Count; i++)
            {
                int start = numbers[i];
                // Runs join only consecutive numbers: [5, 6, 8] gives "5-6, 8". A repeated number
                // fails the +1 test, so [3, 3] gives "3, 3".
                while (i + 1 < numbers.Count && numbers[i + 1] == numbers[i] + 1)
                {
                    i++;
                }
                runs.Add(start == numbers[i] ? start.ToString() : start + "-" + numbers[i]);
            }
            // A state with no cells adds no line.
            if (runs.Count > 0)
            {
                lines.Add("cells " + state + ": " + string.Join(", ", runs));
            }
        }
    }
}
