/*
 * Turns a pickup into a random booster: on Start, or when Setup is called, it asks BoosterManager
 * for a type and shows that type's icon. When a collider tagged Player enters, it applies the
 * matching BoosterManager increase and destroys its parent object. It calls the increase methods
 * directly, so the gain is not saved to PlayerPrefs here.
 */
using UnityEngine;

namespace TalteLix {
    public class Booster : MonoBehaviour {

        /// <summary>
        /// An icon table for this prefab, kept separate from BoosterManager.boosterProps.
        /// </summary>
        [System.Serializable]
        public class BoosterBase {
            public BoosterType busterType;
            public Sprite busterIcon;
        }

        public BoosterBase[] busterBase;

        [Space(6)]
        public SpriteRenderer sRenderer;

        private BoosterType type;

        #region BOOSTER_BEHAVIOR

        private void Start() {
            DefineBoosterType();
            DefineBoosterIcon();
        }

        private void OnTriggerEnter(Collider other) {

            if (!other.CompareTag("Player")) return;

            PickedUp();

        }

        #endregion BOOSTER_BEHAVIOR

        /// <summary>
        /// Rerolls the type and the icon. Start repeats the same roll, so a Setup call made before
        /// Start is replaced by a new roll.
        /// </summary>
        public void Setup() {
            DefineBoosterType();
            DefineBoosterIcon();
        }

        #region BOOSTER_PICKED_UP

        private void PickedUp() {

            Collect();

            // Destroys the parent, so this component must sit on a child of the pickup's root;
            // transform.parent is null on a root object.
            Destroy(transform.parent.gameObject);
            
        }

        #endregion BOOSTER_PICKED_UP

        #region BOOSTER_BODY_SETUP

        private void DefineBoosterType() {
            // Called without a previous type, so only capped boosters and the first enum value are
            // excluded.
            type = BoosterManager.instance.GetRandomType();
        }

        private void DefineBoosterIcon() {

            Sprite boosterIcon = GetBoosterIcon(type);
            // When no icon matches, the renderer keeps the sprite it already has.
            if (boosterIcon == null) return;

            sRenderer.sprite = boosterIcon;

        }

        private Sprite GetBoosterIcon(BoosterType _type) {

            for (int i = 0; i < busterBase.Length; i++) {
                if (busterBase[i].busterType == _type) {
                    return busterBase[i].busterIcon;
                }
            }

            Debug.LogError("Can not find buster of type: " + _type);

            return null;
        }

        #endregion BOOSTER_BODY_SETUP

        #region BOOSTER_COLLECT

        /// <summary>
        /// A type without a case here is picked up and removed with no effect.
        /// </summary>
        private void Collect() {

            switch (type) {

                case BoosterType.Health:

                    CollectHealth();

                    break;

                case BoosterType.MagnetRange:

                    CollectMagnetRange();

                    break;

                case BoosterType.Speed:

                    CollectSpeed();

                    break;

                case BoosterType.Armor:

                    CollectArmor();

                    break;
            }

        }

        private void CollectHealth() {

            BoosterManager.instance.IncreaseLifes();

            Debug.Log("Collect health buster");

        }

        private void CollectMagnetRange() {

            BoosterManager.instance.IncreaseMagnetRange();

            Debug.Log("Collect magnet range buster");

        }

        private void CollectSpeed() {

            BoosterManager.instance.IncreaseSpeed();

            Debug.Log("Collect speed buster");

        }

        private void CollectArmor() {

            BoosterManager.instance.IncreaseArmor();

            Debug.Log("Collect armor buster");
        }

        #endregion BOOSTER_COLLECT

    }

}
