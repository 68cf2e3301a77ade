/*
 * Stage select screen for the mode and level already stored in GameManager. Awake copies them, and
 * Start fills the header, level color and completed count, then builds one cell per stage. A tap
 * on a non-locked cell stores the stage number and loads the Game scene. The back button records
 * this mode's page index and returns to the main scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Belravio;
using UnityEngine.SceneManagement;


namespace fill {
    public class StageSelectGUIController : MonoBehaviour {
        #region PrivateFields

        [SerializeField]
        GameObject objTextMode = null;

        [SerializeField]
        GameObject objTextLevel = null;

        [SerializeField]
        GameObject objTextCompleteCount = null;

        [SerializeField]
        GameObject objImageToophy = null;

        [SerializeField]
        StageSelectScrollView scrollView = null;

        [SerializeField]
        HintStageMaster hintStageMaster = null;

        StageMode stageMode;
        int level;

        #endregion

        #region PrivateMethods

        void Awake () {
            stageMode = GameManager.Instance.PlayStageMode;
            level = GameManager.Instance.PlayStageLevel;
        }

        // Use this for initialization
        void Start () {
            objTextMode.GetComponent<Text> ().text = StageModeExtension.GetName(stageMode);
            objTextLevel.GetComponent<Text> ().text = string.Format ("Level {0}", level);
            objTextLevel.GetComponent<Text> ().color = ColorUtil.GetStageColor (GameManager.Instance.PlayStageMode, GameManager.Instance.PlayStageLevel);
            int completeCount = stageMode.GetCompleteCount (level);
            objTextCompleteCount.GetComponent<Text> ().text = string.Format ("{0} / {1}", completeCount, GameConst.MaxStage);
            // The trophy shows once every stage of the level is complete.
            objImageToophy.SetActive (completeCount >= GameConst.MaxStage);
            ConfigureButtonState ();
        }

        void ConfigureButtonState () {
            int maxStage = StageModeExtension.GetUnlockedMaxStage (stageMode, level);
            bool[] completeStates = StageModeExtension.GetCompleteState (stageMode, level);
            var colorStage = ColorUtil.GetStageColor (stageMode, level);

            GameManager gameManager = GameManager.Instance;

            List<HintStageMaster.Level> hintStageData = hintStageMaster[gameManager.PlayStageMode];
            // Levels are 1-based while the list is 0-based, so level 3 reads entry 2.
            List<int> hintStagesForLevel = hintStageData[gameManager.PlayStageLevel-1].hintStageList;

            // Builds exactly GameConst.MaxStage cells, so completeStates must have at least that
            // many entries.
            for (int i = 0; i < GameConst.MaxStage; i++) {
                int stageNumber = i + 1;

                bool hintActive = hintStagesForLevel.Contains(stageNumber);
                bool isUnlocked = stageNumber <= maxStage;
                bool isComplete = completeStates[i];

                StageSelectCell.CellType cellType;

                // Completion wins over unlock. For example, with maxStage 5 a completed stage is
                // Clear, stages 1 to 5 are otherwise Open, and stage 6 is Lock.
                if(isComplete){
                    cellType = StageSelectCell.CellType.Clear;
                }else if(isUnlocked){
                    cellType = StageSelectCell.CellType.Open;
                }else{
                    cellType = StageSelectCell.CellType.Lock;
                }

                scrollView.AddElement (cellType, stageNumber, isComplete, hintActive, colorStage);
            }
            scrollView.OnCellClickEvent += ScrollViewOnCellClickEvent;
            // Room for the banner is kept only when the remove-ads item is not owned.
            scrollView.SetUpBottomSize (!AdSwitcher.HasRemoveAdsItem);
        }

        void ScrollViewOnCellClickEvent (int stageNumber) {
            GameManager.Instance.PlayStageNumber = stageNumber;
            SceneManager.LoadScene ("Game");
        }

        public void OnClickBack () {
            SoundManager.Instance.PlaySE ("se_select");
            //もどる処理
            GameManager.Instance.MainPageIndex = stageMode.GetPageIndex ();
            SceneHelper.LoadMainScene();
        }

        #endregion
    }
} //namespace fill
