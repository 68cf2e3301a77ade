using System;
using System.Collections.Generic;
using UnityEngine;

namespace fill
{
    /// <summary>
    /// The stages of each mode and level whose first clear gives a hint.
    /// </summary>
    [CreateAssetMenu]
    public class HintStageMaster : ScriptableObject
    {
        [Serializable]
        public class Level
        {
            public List<int> hintStageList;
        }

        [SerializeField]
        private List<Level> beginner;

        [SerializeField]
        private List<Level> expert;

        [SerializeField]
        private List<Level> professional;

        [SerializeField]
        private List<Level> master;

        /// <summary>
        /// The mode's levels, level 1 first.
        /// </summary>
        public List<Level> this[StageMode mode]
        {
            get
            {
                switch (mode)
                {
                    case StageMode.Beginner:
                        return beginner;
                    case StageMode.Expert:
                        return expert;
                    case StageMode.Professional:
                        return professional;
                    case StageMode.Master:
                        return master;
                    default:
                        throw new ArgumentOutOfRangeException("mode");
                }
            }
        }

        /// <summary>
        /// False for a level the asset does not list.
        /// </summary>
        public bool IsHintStage(StageMode mode, int level, int stage)
        {
            var levels = this[mode];
            return level >= 1 && level <= levels.Count && levels[level - 1].hintStageList.Contains(stage);
        }
    }
}
