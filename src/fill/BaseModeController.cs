/*
 * Shared base for the mode screens. In Awake it hides the content when the active scene is "Main",
 * and CompleteLoadedMainScene shows it again. In any other scene it creates an event system from
 * the prefab instead. Start shows the mode's completed count against a fixed total and shows the
 * trophy once that total is reached. Subclasses supply RootObjectName and can call
 * CurrentItemElement to find a mode's unlock purchase item.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace fill {
    public abstract class BaseModeController : MonoBehaviour {
        #region PrivateFields

        [SerializeField]
        GameObject objContent = null;
        [SerializeField]
        GameObject prefabEventSystem = null;

        [SerializeField]
        StageMode stageMode = 0;
        [SerializeField]
        GameObject objTextCompletCount = null;
        [SerializeField]
        GameObject objImageTrophy = null;

        #endregion

        #region PublicMethods

        public abstract string RootObjectName {get;}

        #endregion

        #region PrivateMethods

        void Awake () {
            if (SceneManager.GetActiveScene ().name == "Main") {
                objContent.SetActive (false);
            } else {
                Instantiate (prefabEventSystem);
            }
        }
        protected virtual void Start () {
            int completeCount = stageMode.GetCompleteCountSummary ();
            // Fixed total: for example, a count of 500 gives "500 / 500" and shows the trophy,
            // while 499 keeps it hidden.
            int allComplateCount = 500;
            objTextCompletCount.GetComponent<Text> ().text = string.Format ("{0} / {1}", completeCount, allComplateCount);
            objImageTrophy.SetActive (completeCount >= allComplateCount);
        }

        #endregion

        #region PublicMethods

        public void CompleteLoadedMainScene () {
            objContent.SetActive (true);

        }

        #endregion

        /// <summary>
        /// Returns the first UnLockMode item whose extra value maps to the given mode, or the
        /// default value when none matches.
        /// </summary>
        protected static IAPItemMaster.ItemElement CurrentItemElement(StageMode mode){
          var iapManager = IAPManager.Instance;
          var iapMaster = iapManager.IAPItemMaster;

          return iapMaster.Where(item => item.Category == IAPItemMaster.ItemElement.ItemCategory.UnLockMode)
                .FirstOrDefault(item => item.ExtraAsStageMode() == mode);
        }
    }
} //namespace fill
