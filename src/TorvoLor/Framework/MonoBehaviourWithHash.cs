/*
 * Gives a scene object a hash built from its position and the loaded level's name, and records
 * that hash in the game state's wasUsed collection to mark the object as used.
 */
using System;
using UnityEngine;

namespace TorvoLor.Framework {
    public class MonoBehaviourWithHash : MonoBehaviour {
        private int? _hash = null;

        public int hash {
            get {
                if(_hash == null) {
                    // Computed on first read and cached, so moving the object later does not
                    // change it.
                    _hash = transform.position.GetHashCode() + Application.loadedLevelName.GetHashCode();
                }
                return _hash.Value;
            }
        }

        public bool hashWasEntered {
            get {
                return BaseGameController.Instance.gameStateData.wasUsed.Contains(hash);
            }
        }

        public void EnterHash() {
            BaseGameController.Instance.gameStateData.wasUsed.Add(hash);
        }

        public void RemoveHash() {
            if(hashWasEntered)
                BaseGameController.Instance.gameStateData.wasUsed.Remove(hash);
        }
    }
}
