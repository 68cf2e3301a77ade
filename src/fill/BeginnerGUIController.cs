/*
 * Beginner mode screen; it inherits all base behavior and only names its root object
 * "RootBeginner".
 */
using UnityEngine;

namespace fill {
    public class BeginnerGUIController : BaseModeController {
        #region PublicProperties

        public override string RootObjectName {
            get {
                return "RootBeginner";
            }
        }

        #endregion
    }
} //namespace fill
