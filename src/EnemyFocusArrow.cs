    /*
     * Keeps a UI arrow over whichever enemy the tower manager has in focus, placing it again every
     * frame. With no focus enemy the arrow deactivates itself, and if re-enabled without one it
     * hides again on the next frame.
     */
    using UnityEngine;
    using UnityEngine.UI;
    
    public class EnemyFocusArrow : MonoBehaviour
    {    private RectTransform _rectTransform;
        private void Start()
        {
            _rectTransform = GetComponent<RectTransform>();
        }
        private void Update()
        {
            Enemy curFocusEnemy = TowerManager.Instance.focusEnemy;
            if (curFocusEnemy != null)
            {
                if (_rectTransform != null)
                {
                    // Bosses and mini bosses get the arrow 2.5 units above their origin, and every
                    // other enemy gets it 1.5 units above.
                    if (!curFocusEnemy.isBoss && !curFocusEnemy.isMiniBoss)
                    {
                        UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, curFocusEnemy.transform.position + new Vector3(0f, 1.5f, 0f));
                    }
                    else
                    {
                        UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, curFocusEnemy.transform.position + new Vector3(0f, 2.5f, 0f));
                    }
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
