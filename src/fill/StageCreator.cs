using System.Collections.Generic;
using UnityEngine;

namespace fill
{
    /// <summary>
    /// Builds one stage's panels from Resources/Stages/&lt;Mode&gt;/Level&lt;N&gt;.txt, where line k is
    /// stage k as "W H X Y MOVES": the grid size, the start cell and the solution as U, D, L, R
    /// steps. Cell (x, y) sits at local position (x, y) under the parent, one world unit a cell,
    /// x growing to the right and y growing upwards: U is +y, so it shows as up on the screen.
    /// </summary>
    public class StageCreator
    {
        private readonly List<Panel> panels = new List<Panel>();
        private string stageName;
        private int stageLevel;
        private int stageNumber;
        private Transform parent;
        private GameObject prefab;

        public int CountPanel
        {
            get { return panels.Count; }
        }

        /// <summary>
        /// The panel with order 1, where the solution begins.
        /// </summary>
        public Panel StartPanel { get; private set; }

        /// <summary>
        /// The grid's width and height in cells.
        /// </summary>
        public Vector2 MatrixPanel { get; private set; }

        /// <summary>
        /// Destroys the panels made by the last Create; calling it again does nothing.
        /// </summary>
        public void Clear()
        {
            foreach (var panel in panels)
            {
                if (panel != null)
                {
                    Object.Destroy(panel.gameObject);
                }
            }
            panels.Clear();
            StartPanel = null;
        }

        public StageCreator SetStageName(string name)
        {
            stageName = name;
            return this;
        }

        public StageCreator SetStageLevel(int level)
        {
            stageLevel = level;
            return this;
        }

        public StageCreator SetStageNumber(int number)
        {
            stageNumber = number;
            return this;
        }

        public StageCreator SetParent(Transform transform)
        {
            parent = transform;
            return this;
        }

        public StageCreator SetPrefab(GameObject gameObject)
        {
            prefab = gameObject;
            return this;
        }

        /// <summary>
        /// Makes one panel per cell the solution visits, numbered 1 (the start) onwards in
        /// solution order.
        /// </summary>
        public void Create()
        {
            var path = "Stages/" + stageName + "/Level" + stageLevel;
            var asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                throw new System.InvalidOperationException("Stage data not found: " + path);
            }

            // Stage numbers are 1-based, so stage k is line k - 1.
            var lines = asset.text.Split('\n');
            var fields = lines[stageNumber - 1].Trim().Split(' ');
            MatrixPanel = new Vector2(int.Parse(fields[0]), int.Parse(fields[1]));
            int x = int.Parse(fields[2]);
            int y = int.Parse(fields[3]);
            var moves = fields.Length > 4 ? fields[4] : "";

            StartPanel = AddPanel(x, y);
            foreach (var move in moves)
            {
                switch (move)
                {
                    case 'U':
                        ++y;
                        break;
                    case 'D':
                        --y;
                        break;
                    case 'L':
                        --x;
                        break;
                    case 'R':
                        ++x;
                        break;
                    default:
                        throw new System.InvalidOperationException("Bad move '" + move + "' in " + path);
                }
                AddPanel(x, y);
            }
        }

        private Panel AddPanel(int x, int y)
        {
            var obj = Object.Instantiate(prefab);
            obj.name = "Panel_" + x + "_" + y;
            obj.transform.SetParent(parent, false);
            obj.transform.localPosition = new Vector3(x, y, 0);

            var panel = obj.GetComponent<Panel>();
            panel.SetCell(x, y, panels.Count + 1);
            panels.Add(panel);
            return panel;
        }
    }
}
