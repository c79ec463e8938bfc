/*
 * Tracks how many taco vans the player may still place in the current level, and handles arming,
 * placing and cancelling one. PrepareForTacoVanSpan arms the next placement when stock remains,
 * showing the face object and notifying the indicators manager. SpanNewTacoVan then checks the
 * target area with a physics overlap, decrements the count, instantiates the prefab and disarms
 * once stock reaches zero. CancelSpan undoes the arming. Each frame, Update redraws the count as
 * rich text, flashing it after an empty-stock attempt, and hides the blocked-area alert after
 * alertTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacoVanMngr : MonoBehaviour {

        private int availableTacoVans;
        public LayerMask collidingObjsMask;
        public bool nextSpanIsTacoVan;
        public GameObject _prefab;
        private IndicatorsManager _indicatorsMngr;
        public GameObject _face;
        public AudioSource _tacoVanSound;
        public Text _textIndicator;
        float alertTime = 2;
        float blinkingTime = .18f;
        float blinkDuration = .8f;
        private Vector2 originalSize;
        public bool disabled;
        public bool dontShowFace;
        public bool showAlert;
         float alertTimer;

         public bool noAvailableTacoVans = false;
         Color availableTacoVansColor;
         string availableTacoVansHexColor;
         float timerText;
         float tPingPong;


        // Use this for initialization
        void Start()
        {

            _face = GameObject.Find("UIBuilder").GetComponent<UIBuilderMngr>().tacoVan;
            _indicatorsMngr = GameObject.FindGameObjectWithTag("Manager").GetComponent<IndicatorsManager>();
            // The starting count comes from a per-level PlayerPrefs key; GetInt returns 0 when the
            // key is absent, so such a level starts with no vans.
            availableTacoVans = PlayerPrefs.GetInt("lvl" + Lvl.LevelInfos.currentLevel.ToString() + "_availableTacoVans");
            originalSize = GetComponent<RectTransform>().sizeDelta;
            timerText = 0;
            tPingPong = 0;
            noAvailableTacoVans = false;
            // Opaque white in RRGGBBAA form; this is the text colour whenever no flash is running.
            availableTacoVansHexColor = "FFFFFFFF";
        }

        // Update is called once per frame
        void Update()
        {
            UpdateText();
            if (showAlert)
            {
                alertTimer += Time.deltaTime;
                if (alertTimer > alertTime)
                    HideAlert();
            }
        }

        void DisableMe() {

            gameObject.SetActive(false);
        }

        public void PrepareForTacoVanSpan(bool automatic){

            // A call while already armed also lands in the else branch, so it cancels the arming
            // and plays the error sound instead of arming twice.
            if (!nextSpanIsTacoVan && availableTacoVans > 0)
            {
                nextSpanIsTacoVan = true;
                _indicatorsMngr.SpecialUnitPrepared(SpecialUnitDialog.SpecialUnitType.tacoVan);
                if (!dontShowFace)
                    _face.SetActive(true);

                // TacoVanPrepared is sent to this object and its children only on levels up to 6.
                if (Lvl.LevelInfos.currentLevel <= 6) {
                    BroadcastMessage("TacoVanPrepared");
                }



                    GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayClick();
            }
            else
            {
                //num available TacoVans = 0
                if(availableTacoVans == 0){
                    // Resetting timerText restarts the flash in UpdateText from the beginning.
                    noAvailableTacoVans = true;
                    timerText = 0;
                }

                CancelSpan();
                GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayError();

            }


        }


        /// <summary>
        /// True if span succeeded
        /// </summary>
        public bool SpanNewTacoVan(Vector3 hit)
        {
            // Every failed check here, whether disabled, not armed or area blocked, plays the
            // error sound and returns false.
            if (!disabled && nextSpanIsTacoVan && SpanAreaIsClear(hit))
            {
                if (SubTacoVan())
                {
                    // Taking the last van disarms at once, because a later PrepareForTacoVanSpan
                    // cannot arm with zero stock.
                    if (availableTacoVans == 0) {
                        CancelSpan(); 
                    }

                    _tacoVanSound.Play();
                    MagnetMngr tacoVan = Instantiate(_prefab, hit, _prefab.transform.localRotation).
                        GetComponent<MagnetMngr>();
                    tacoVan.OnTouch();
                    UpdateText();


                    if (Lvl.LevelInfos.currentLevel <= 6) {
                        BroadcastMessage("TacoVanSpawned");
                    }

                    return true;
                }
                else
                {
                    GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayError();

                }
            }
            else GameObject.FindGameObjectWithTag("UISounds").GetComponent<UISoundEffects>().PlayError();
            return false;
        }




        bool SpanAreaIsClear(Vector3 hit)
        {
            // The radius is half the prefab collider's depth times its local z scale. For example,
            // size.z 2 with scale 1.5 gives trapsize 3, so the sphere radius is 1.5.
            float trapsize = _prefab.GetComponent<BoxCollider>().size.z * _prefab.transform.localScale.z;
            Collider[] colliders = Physics.OverlapSphere(hit, trapsize / 2, collidingObjsMask);
            if (colliders.Length > 0)
            {

                for (int i = 0; i < colliders.Length; i++)
                    print("colliding with: " + colliders[i].gameObject.name);

                // Any collider on collidingObjsMask blocks placement. The alert stays until
                // Update's alertTimer passes alertTime (2 s).
                ShowAlert();
                return false;
            }
            return true;
        }

        public void CancelSpan()
        {
            nextSpanIsTacoVan = false;
            _face.SetActive(false);
            _indicatorsMngr.SpecialUnitSpawnedOrCanceled();
        }


        public void AddTacoVan()
        {
            availableTacoVans++;
        }


        public bool SubTacoVan()
        {
            // At zero the count is not decremented, so it never goes negative; the empty-stock
            // flash starts instead.
            if (availableTacoVans == 0)
            {
                noAvailableTacoVans = true;
                timerText = 0;
                return false;

            }
            else
            {
                availableTacoVans--;
                return true;
            }

        }

        void UpdateText()
        {
            if (noAvailableTacoVans)
            {
                timerText += Time.deltaTime;
                if (timerText <= blinkDuration)
                {
                    // PingPong(Time.time, 0.18) / 0.18 sweeps 0→1→0, so the colour swings
                    // white→red→white every 0.36 s. This lasts until timerText exceeds
                    // blinkDuration (0.8 s).
                    availableTacoVansColor = Color.Lerp(Color.white, Color.red, (Mathf.PingPong(Time.time, blinkingTime) / blinkingTime));
                    availableTacoVansHexColor = ColorUtility.ToHtmlStringRGBA(availableTacoVansColor);

                }
                else
                {
                    timerText = 0;
                    tPingPong = 0;
                    noAvailableTacoVans = false;
                    availableTacoVansHexColor = "FFFFFFFF";
                }

            }

            if (_textIndicator != null)
            {
                // Only the number is wrapped in the colour tag, so the flash tints just the count.
                _textIndicator.text = "<color=#" + availableTacoVansHexColor + ">" + availableTacoVans.ToString() + "</color>";
            }
        }

        public void HideOrShowFace(bool show)
        {

            if (show)
                _face.SetActive(true);
            else
                _face.SetActive(false);

        }

        void ShowAlert()
        {
            showAlert = true;

            // The dialog is looked up by child name on each call, so the face object must have a
            // child named SpecialUnitDialog.
            _face.transform.Find("SpecialUnitDialog").GetComponent<SpecialUnitDialog>().ShowAlertDialog();

            alertTimer = 0;
        }
        void HideAlert()
        {
            showAlert = false;
            _face.transform.Find("SpecialUnitDialog").GetComponent<SpecialUnitDialog>().ShowDialog();


        }


    }
