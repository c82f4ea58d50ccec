    /*
     * Drives a health bar for one enemy: a Slider showing current over maximum HP, rows of armor
     * pips that light one per remaining armor point, and a screen position that tracks the enemy
     * in the world. A caller assigns thisEnemy and then activates the object. OnEnable reads that
     * enemy at once to turn on its armor row and place the bar, and Update keeps the bar in sync
     * each frame. When the enemy reference is gone, or the enemy has been at zero HP for half a
     * second, initObject clears the reference, hides the pips and deactivates the bar instead of
     * destroying it.
     */
    using UnityEngine;
    using UnityEngine.UI;
    
    public class EnemyHpBar : MonoBehaviour
    {    [Header("Automatically Set Attributes")]
        public Enemy thisEnemy;
        
        /// <summary>
        /// lightArmor and heavyArmor are the row bases and stay on for the life of the bar. Update
        /// toggles the numbered pips to match armorHp; light armor has three and heavy armor five.
        /// </summary>
        [Header("Manually Set Attributes")]
        public GameObject lightArmor;
        public GameObject lightArmor1;
        public GameObject lightArmor2;
        public GameObject lightArmor3;
        public GameObject heavyArmor;
        public GameObject heavyArmor1;
        public GameObject heavyArmor2;
        public GameObject heavyArmor3;
        public GameObject heavyArmor4;
        public GameObject heavyArmor5;
        private RectTransform _rectTransform;
        private Slider _slider;
        /// <summary>
        /// Seconds the enemy has spent at zero HP while it is eligible to hide; initObject resets
        /// it.
        /// </summary>
        private float waitToHideTimer;
        /// <summary>
        /// The slider range is fixed to 0–1, so Update writes a ratio rather than raw HP.
        /// </summary>
        private void Start()
        {
            _rectTransform = GetComponent<RectTransform>();
            _slider        = GetComponent<Slider>();
            _slider.minValue = 0;
            _slider.maxValue = 1;
        }
        /// <summary>
        /// Unity calls OnEnable before Start on the first activation, so the RectTransform is
        /// looked up here as well. _slider is only used in Update, which runs after Start.
        /// </summary>
        private void OnEnable()
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            // armorType 1 turns on the light row and 2 the heavy row; any other value turns
            // nothing on. All pips start lit, and Update turns off the ones above armorHp.
            if (thisEnemy.armorType == 1)
            {
                lightArmor.SetActive(true);
                lightArmor1.SetActive(true);
                lightArmor2.SetActive(true);
                lightArmor3.SetActive(true);
            }
            else if (thisEnemy.armorType == 2)
            {
                heavyArmor.SetActive(true);
                heavyArmor1.SetActive(true);
                heavyArmor2.SetActive(true);
                heavyArmor3.SetActive(true);
                heavyArmor4.SetActive(true);
                heavyArmor5.SetActive(true);
            }
            // Special offset for bounty boss, boss, and mini enemies.
            if (thisEnemy.isBountyBoss)
            {
                // Bounty bosses sit 4.5 units up, other boss kinds 2.5, and everything else 1.5.
                // These are the same heights Update uses, so the bar does not jump after the first
                // frame.
                UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 4.5f, 0f));
            }
            else if (thisEnemy.isBoss || thisEnemy.isMiniBoss || thisEnemy.isEpicBoss)
            {
                UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 2.5f, 0f));
            }
            else
            {
                UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 1.5f, 0f));
            }
        }
        /// <summary>
        /// Resets the bar for reuse: it drops the enemy, zeroes the hide timer, turns off both pip
        /// rows including their bases, and deactivates the object, which also stops Update.
        /// </summary>
        private void initObject()
        {
            thisEnemy       = null;
            waitToHideTimer = 0f;
            
            // Only lightArmor is tested here; when it is assigned, the other nine pip references
            // are used as well.
            if (lightArmor != null)
            {
                lightArmor.SetActive(false);
                lightArmor1.SetActive(false);
                lightArmor2.SetActive(false);
                lightArmor3.SetActive(false);
                
                heavyArmor.SetActive(false);
                heavyArmor1.SetActive(false);
                heavyArmor2.SetActive(false);
                heavyArmor3.SetActive(false);
                heavyArmor4.SetActive(false);
                heavyArmor5.SetActive(false);
            }

            gameObject.SetActive(false);
        }
        private void Update()
        {
            // A destroyed Unity object compares equal to null, so the bar hides at once, without
            // the death delay.
            if (thisEnemy == null)
            {
                initObject();
                return;
            }
            // For skillNum 1 the half-second countdown only starts once skillHasHealedYet is true,
            // so until then the bar stays up indefinitely. While any countdown runs, the pip,
            // slider and position code below still executes every frame.
            if (thisEnemy.currHp <= 0)
            {
                if (thisEnemy.skillNum == 1)
                {
                    // We do not initObject if enemyType == Healing && it has not healed yet.
                    if (thisEnemy.skillHasHealedYet)
                    {
                        waitToHideTimer += Time.deltaTime;
                        if (waitToHideTimer >= 0.5f)
                        {
                            initObject();
                            return;
                        }
                    }
                }
                else
                {
                    waitToHideTimer += Time.deltaTime;
                    if (waitToHideTimer >= 0.5f)
                    {
                        initObject();
                        return;
                    }
                }
            }
            
            // Pip n is lit when armorHp is greater than n − 1. With heavy armor and armorHp 2,
            // heavyArmor1 and heavyArmor2 are on and heavyArmor3 to heavyArmor5 are off. Light
            // armor with armorHp 5 shows all three of its pips.
            if (thisEnemy.armorType == 1)
            {
                if (thisEnemy.armorHp > 0)
                {
                    lightArmor1.SetActive(true);
                }
                else
                {
                    lightArmor1.SetActive(false);
                }

                if (thisEnemy.armorHp > 1)
                {
                    lightArmor2.SetActive(true);
                }
                else
                {
                    lightArmor2.SetActive(false);
                }
                if (thisEnemy.armorHp > 2)
                {
                    lightArmor3.SetActive(true);
                }
                else
                {
                    lightArmor3.SetActive(false);
                }
            }
            else if (thisEnemy.armorType == 2)
            {
                if (thisEnemy.armorHp > 0)
                {
                    heavyArmor1.SetActive(true);
                }
                else
                {
                    heavyArmor1.SetActive(false);
                }

                if (thisEnemy.armorHp > 1)
                {
                    heavyArmor2.SetActive(true);
                }
                else
                {
                    heavyArmor2.SetActive(false);
                }
                if (thisEnemy.armorHp > 2)
                {
                    heavyArmor3.SetActive(true);
                }
                else
                {
                    heavyArmor3.SetActive(false);
                }

                if (thisEnemy.armorHp > 3)
                {
                    heavyArmor4.SetActive(true);
                }
                else
                {
                    heavyArmor4.SetActive(false);
                }

                if (thisEnemy.armorHp > 4)
                {
                    heavyArmor5.SetActive(true);
                }
                else
                {
                    heavyArmor5.SetActive(false);
                }
            }
            
            // We cast both values to float because slider.value is a float type.
            float hpRatio = (float)thisEnemy.currHp / (float)thisEnemy.maxHp; 
            
            // Negative HP is clamped to an empty bar. Ratios above 1 are left to the Slider, which
            // keeps its value inside 0–1. Example: currHp 250 of maxHp 1000 gives 0.25.
            if (hpRatio <= 0)
            {
                hpRatio = 0;
            }
            
            _slider.value = hpRatio;
            
            // Special offset for bounty boss, boss and mini bosses.
            if (thisEnemy.isBountyBoss)
            {
                UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 4.5f, 0f));
            }
            else if (thisEnemy.isBoss || thisEnemy.isMiniBoss || thisEnemy.isEpicBoss)
            {
                UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 2.5f, 0f));
            }
            else
            {
                UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 1.5f, 0f));
            }
        }
    }
