/*
 * Turns a ScrollRect into a paged horizontal carousel of skins. Start lays the content's children
 * one screen width apart and records the content position for each page by setting the normalized
 * scroll position. It also collects the skin image transforms from SkinManager. Update snaps to
 * the page that CurrentScreen derives from the content's left offset once no drag is active and
 * the fling has slowed, easing the container toward that page's stored position. The drag handlers
 * cancel any snap and track whether a drag is under way. CurrentScreen also tells SkinManager
 * which skin is centred, and BounceSprite scales the skin images around the current page.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(ScrollRect))]
    [AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
    public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private Transform _screensContainer;
        /// <summary>
        /// This holds 1 until Start counts the content's children.
        /// </summary>
        private int _screens = 1;
        /// <summary>
        /// One-based: Start scrolls to (1 - 1) / (n - 1) = 0, the first page.
        /// </summary>
        private int _startingScreen = 1;

        private bool _fastSwipeTimer = false;
        /// <summary>
        /// Counts frames since the last drag began, while _fastSwipeTimer is on.
        /// </summary>
        private int _fastSwipeCounter = 0;
        private int _fastSwipeTarget = 30;

        /// <summary>
        /// Holds one content local position per page, in child order, so a page index reads its
        /// snap target directly.
        /// </summary>
        private System.Collections.Generic.List<Vector3> _positions;
        /// <summary>
        /// Indexed by page number in BounceSprite, with one entry per SkinManager skin.
        /// </summary>
        public System.Collections.Generic.List<RectTransform> _scales;
        int calcPrevious = 0;
        public int calcCurrent = 0;

        /// <summary>
        /// Extra width added to the laid-out content width to form _containerSize.
        /// </summary>
        public int plusWidth;

        private ScrollRect _scroll_rect;
        private Vector3 _lerp_target;
        private bool _lerp;
        /// <summary>
        /// The width that CurrentScreen and BounceSprite divide the scroll offset by to get a page
        /// index.
        /// </summary>
        private int _containerSize;

        [TooltipAttribute("The gameobject that contains toggles which suggest pagination. (optional)")]
        public GameObject Pagination;

        [TooltipAttribute("Button to go to the next page. (optional)")]
        public GameObject NextButton;

        [TooltipAttribute("Button to go to the previous page. (optional)")]
        public GameObject PrevButton;

        [TooltipAttribute("Use fast swipe when goes true")]
        public bool UseFastSwipe = true;

        [TooltipAttribute("Number of pixel error can pass at the fast swipe system.")]
        public int FastSwipeThreshold = 100;

        /// <summary>
        /// true means no drag is under way. The first OnDrag event clears it, and OnEndDrag sets it
        /// again.
        /// </summary>
        private bool _startDrag = true;
        /// <summary>
        /// The page recorded at drag start, used by the Command variants instead of the live
        /// position.
        /// </summary>
        private int _currentScreen;
        private Vector3 _startPosition = new Vector3();
        private bool fastSwipe = false; //to determine if a fast swipe was performed

        // Use this for initialization
        private void Start()
        {

            _scroll_rect = gameObject.GetComponent<ScrollRect>();
            _screensContainer = _scroll_rect.content;
            // Layout must run before the children are counted and positions captured, because both
            // the scroll range and offsetMax come from it.
            DistributePages();

            _screens = _screensContainer.childCount;
            _lerp = false;
            _positions = new System.Collections.Generic.List<Vector3>();
            if (_screens > 0)
            {
                for (int i = 0; i < _screens; i++)
                {
                    // Setting the normalized position moves the content, and its local position is
                    // read back. With 4 screens the stops are 0, 1/3, 2/3 and 1.
                    _scroll_rect.horizontalNormalizedPosition = (float)i / (_screens - 1);
                    _positions.Add(_screensContainer.localPosition);
                }
            }


           _scales = new System.Collections.Generic.List<RectTransform>();
            for(int i =0; i < SkinManager.instance.skinDatas.Length; i++) {
                _scales.Add(SkinManager.instance.skinDatas[i].skinImageObject);
            
            }


            _scroll_rect.horizontalNormalizedPosition = (float)(_startingScreen - 1) / (_screens - 1);

            // DistributePages set offsetMax.x to the last child's x. For 5 pages on a 1080-wide
            // screen that is 4320, and with plusWidth 1080 the size is 5400.
            _containerSize = (int)_screensContainer.gameObject.GetComponent<RectTransform>().offsetMax.x + plusWidth;
            ChangeBulletsInfo(CurrentScreen());
            //button calls
            if (NextButton)
                NextButton.GetComponent<Button>().onClick.AddListener(() => { NextScreen(); });

            if (PrevButton)
                PrevButton.GetComponent<Button>().onClick.AddListener(() => { PreviousScreen(); });

        }

        private void Update()
        {
            if (!_lerp)
            {
                // Snaps only once no drag is under way and speed drops below about 190 units per
                // second, which is sqrt(36000).
                if (_startDrag && _scroll_rect.velocity.sqrMagnitude < 36000f) //Only if we are not flinging

                {

                    // This sets _lerp, so the lerp branch below runs in this same frame.
                    FindClosestFrom();

                }
            }

            if (_lerp)
            {
                // Each frame covers 7.5 × deltaTime of the remaining gap, about 12.5% at 60 fps,
                // so the motion eases out.
                _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, 7.5f * Time.deltaTime);
                // There is no final snap, so the container can rest up to 1 unit off. On the next
                // idle frame the check above starts a new snap toward the same page.
                if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 1f)
                {
                    _lerp = false;
                }
            }

            if (_fastSwipeTimer) { _fastSwipeCounter++; }
        }



        public void NextScreen()
        {
            // The live position decides the page, and the bound keeps the index inside _positions.
            // The pagination toggles move ahead of the animation.
            if (CurrentScreen() < _screens - 1)
            {

                _lerp = true;
                _lerp_target = _positions[CurrentScreen() + 1];
                ChangeBulletsInfo(CurrentScreen() + 1);
            }
        }

        public void PreviousScreen()
        {
            if (CurrentScreen() > 0)
            {
                _lerp = true;
                _lerp_target = _positions[CurrentScreen() - 1];
                ChangeBulletsInfo(CurrentScreen() - 1);
            }
        }

        //for the UnityEvent
        private void NextScreenCommand()
        {
            if (_currentScreen < _screens - 1)
            {
                _lerp = true;
                _lerp_target = _positions[_currentScreen + 1];
                ChangeBulletsInfo(_currentScreen + 1);
            }
        }

        private void PrevScreenCommand()
        {
            if (_currentScreen > 0)
            {
                _lerp = true;
                _lerp_target = _positions[_currentScreen - 1];
                ChangeBulletsInfo(_currentScreen - 1);
            }
        }

        private Vector3 FindClosestFrom(Vector3 start, System.Collections.Generic.List<Vector3> positions)
        {
            // Only _positions is searched. A strict less-than keeps the earlier entry on ties, and
            // an empty list returns Vector3.zero.
            Vector3 closest = Vector3.zero;
            float distance = Mathf.Infinity;

            foreach (Vector3 position in _positions)
            {
                if (Vector3.Distance(start, position) < distance)
                {
                    distance = Vector3.Distance(start, position);
                    closest = position;
                }
            }

            return closest;
        }

        private void FindClosestFrom()
        {
            _lerp = true;
            _lerp_target = _positions[CurrentScreen()];

        }

        public int CurrentScreen()
        {
            // Worked example with _containerSize 5400 and 5 screens: offsetMin.x -2360 gives 2360
            // - 200 = 2160. The clamp keeps that in [1, 5399], so 2160 / 5400 × 5 = 2.0, plus 0.5
            // is 2.5, which truncates to page 2. The 0.5 makes the truncation round to the nearest
            // page.
            float absDistanceToClosestPosition = Mathf.Abs(_screensContainer.gameObject.GetComponent<RectTransform>().offsetMin.x) - 200;
            absDistanceToClosestPosition = Mathf.Clamp(absDistanceToClosestPosition, 1, _containerSize - 1);
            float ddd = (float)absDistanceToClosestPosition / _containerSize * _screens; ;
            ddd += 0.5f;

            // This caps the index at the last skin, counting hidden ones.
            if (ddd > SkinManager.instance.AllskinNum + SkinManager.instance.hiddenNum - 1) {
                ddd = SkinManager.instance.AllskinNum + SkinManager.instance.hiddenNum - 1;
            }
            if (SkinManager.instance != null)
                SkinManager.instance.ShowSelectButton(ddd);

            return (int)ddd;
        }

        public void BounceSprite()
        {

            // This uses a 250 shift and no rounding, so the fraction measures progress between two
            // pages.
            float absDistanceToClosestPosition = Mathf.Abs(_screensContainer.gameObject.GetComponent<RectTransform>().offsetMin.x) - 250;
            absDistanceToClosestPosition = Mathf.Clamp(absDistanceToClosestPosition, 1, _containerSize - 1);

            float ddd = (float)absDistanceToClosestPosition / _containerSize * _screens;

			int ddNum = (int)ddd;
            _scales[ddNum].localScale = new Vector3(2, 2, 1);
			// This local hides the field of the same name and holds only the fractional part of
			// ddd.
			float plusWidth = ddd - ddNum;

			// Worked example with ddd 2.3: page 2 is scaled 1.7 and raised 35, page 3 is scaled
			// 1.3 and raised 15, and pages 0 and 4 are reset to scale 1 at rest.
			_scales[ddNum].localScale = new Vector3(2 - plusWidth, 2 - plusWidth, 2);
			_scales[ddNum].localPosition = new Vector3(0, 50 - plusWidth * 50, 0);

			if (_screens > ddNum + 1) {
				_scales[ddNum + 1].localScale = new Vector3(1 + plusWidth, 1 + plusWidth, 2);
				_scales[ddNum + 1].localPosition = new Vector3(0, plusWidth * 50, 0);
			}

			if (ddNum > 1) {
                _scales[ddNum - 2].localScale = new Vector3(1, 1, 1);
                _scales[ddNum - 2].localPosition = new Vector3(0, 0, 0);
            }
            if (ddNum + 2 < _screens) {
                _scales[ddNum + 2].localScale = new Vector3(1, 1, 1);
                _scales[ddNum + 2].localPosition = new Vector3(0, 0, 0);
            }
        }


        private void ChangeBulletsInfo(int currentScreen)
        {
            if (Pagination)
            {
                for (int i = 0; i < Pagination.transform.childCount; i++)
                {
                    // Only the toggle whose child index equals the page is switched on.
                    Pagination.transform.GetChild(i).GetComponent<Toggle>().isOn = (currentScreen == i) ? true : false;
                }
            }
        }

        private void DistributePages()
        {
            // offsetX is 0, so oldX equals the last child's x. With 4 children on a 1080-wide
            // screen the children sit at 0, 1080, 2160 and 3240, and offsetMax.x becomes 3240.
            int offsetX = 0;
            int containerWidth = Screen.width;
            int newX = 0;
            int oldX = 0;
            for (int i = 0; i < _screensContainer.transform.childCount; i++)
            {
                RectTransform child = _screensContainer.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
                newX = offsetX + i * containerWidth;
                child.anchoredPosition = new Vector2(newX, 0f);
                // Each page takes this object's own size.
                child.sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, gameObject.GetComponent<RectTransform>().sizeDelta.y);
            }
            oldX = newX + offsetX * -1;
            _screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(oldX, 0f);
        }



        public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // This is reached either from the EventSystem or from the first OnDrag of a gesture,
            // and resets the swipe frame counter each time.
            _startPosition = _screensContainer.localPosition;
            _fastSwipeCounter = 0;
            _fastSwipeTimer = true;

            _currentScreen = CurrentScreen();

        }

        public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            _startDrag = true;
        }

        //scroll rects on drag is cool and all, but since you're having the buttons move the thing,
        //you should move it on the drag too...
        public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Cancels a snap in progress so it does not fight the finger. Update starts a new one
            // once the drag ends and velocity drops.
            _lerp = false;
            if (_startDrag)
            {
                OnBeginDrag(eventData);
                _startDrag = false;
            }

        }


    }

}
