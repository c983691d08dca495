/*
 * Draws a number with one SpriteRenderer per character. Awake records the initial slot count and
 * the spacing between slots. Setup turns the value into text, resizes the slot array through
 * IncNumberPlaces, fills slots from the right with sprites from numTemplates, hides unused leading
 * slots and can re-place the visible ones. IncNumberPlaces clones or destroys slots, and
 * RenameAndRepos then renames, spaces, scales and groups them by three.
 */
using UnityEngine;

namespace UnitySlot
{
    public class SpriteNumber : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer[] numbers;

        [SerializeField]
        private Sprite[] numTemplates;

        [SerializeField]
        private double value;

        [SerializeField]
        private bool alignToCenter;

        [SerializeField]
        private Align newAlign = Align.Unknown;

        [SerializeField]
        private bool scalingIfGreaterNumbers = true;

        [SerializeField]
        private bool format = true;

        /// <summary>
        /// Slot count at Awake; the array never shrinks below it.
        /// </summary>
        private int firstCountNumbers = 1;

        /// <summary>
        /// Unscaled spacing between adjacent slots, measured in Awake.
        /// </summary>
        private float firstDeltaX;

        public double Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.Setup(value);
            }
        }

        /// <summary>
        /// Spacing is the distance between the last two slots, so slots at x 0.8 and 0.4 give 0.4;
        /// with a single slot it is 1.05 times that sprite's width.
        /// </summary>
        private void Awake()
        {
            this.firstCountNumbers = this.numbers.Length;
            if (this.numbers.Length >= 2)
            {
                var diff = this.numbers[this.numbers.Length - 2].transform.localPosition.x -
                           this.numbers[this.numbers.Length - 1].transform.localPosition.x;
                this.firstDeltaX = Mathf.Abs(diff);
            } 
            else if (this.numbers.Length == 1)
            {
                var width = this.numbers[0].sprite.bounds.size.x;
                this.firstDeltaX = width * 1.05f;
            }
        }

        private void Start()
        {
            this.Setup(this.value);
        }

        /// <summary>
        /// Only stores the flag; layout changes at the next RenameAndRepos.
        /// </summary>
        public void SetFormat(bool format)
        {
            this.format = format;
        }

        private void Setup(double val)
        {
            this.value = val;
            // Invariant culture gives a point as the separator regardless of locale; when one
            // appears, the text is replaced by FormatMoney output with commas removed.
            string text = val.ToString(System.Globalization.CultureInfo.InvariantCulture);
            text = text.Contains(".") ? StringUtil.FormatMoney(val, false).Replace(",", string.Empty) : text;

            // Изменение количества разрядов
            this.IncNumberPlaces(text.Length - this.numbers.Length);

            // After resizing, the array holds the larger of the text length and the initial count,
            // so j never goes negative. Example: text 42 with four slots puts 2 in slot 3 and 4 in
            // slot 2, and slots 0 and 1 are hidden below.
            for (int i = 0; i < text.Length; i++)
            {
                int i2 = text.Length - i - 1;
                int j = this.numbers.Length - i - 1;
                this.numbers[j].gameObject.SetActive(true);
                // Digits index numTemplates directly, so it needs sprites 0 to 9 in order, and a
                // point uses its last sprite; any other character, such as a minus sign, reaches
                // int.Parse and throws.
                if (text.Substring(i2, 1) != ".")
                {
                    int num = int.Parse(text.Substring(i2, 1));
                    this.numbers[j].sprite = this.numTemplates[num];
                }
                else
                {
                    this.numbers[j].sprite = this.numTemplates[this.numTemplates.Length - 1];
                }
            }

            for (int i = 0; i < this.numbers.Length - text.Length; i++)
            {
                this.numbers[i].gameObject.SetActive(false);
            }

            // Пересчет позиции центра
            if (this.alignToCenter)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    int i2 = text.Length - i - 1;
                    int j = this.numbers.Length - i - 1;
                    Vector3 put = Vector3.zero;
                    // Example: three characters with spacing 0.4 under Unknown give dx = -0.4 and
                    // positions -0.4, 0 and 0.4.
                    float dx = this.newAlign == Align.Unknown ? -(text.Length - 1) * this.firstDeltaX / 2 :
                                this.newAlign == Align.Right ? -(text.Length - 1) * this.firstDeltaX :
                                0;

                    put.x = dx + i2 * this.firstDeltaX;
                    this.numbers[j].transform.localPosition = put;
                    // Resets scale to one, replacing any scale set by RenameAndRepos.
                    this.numbers[j].transform.localScale = Vector3.one;
                }
            }
        }
  
        /// <summary>
        /// Увеличивает или уменьшает количество отображаемых разрядов
        /// </summary>
        /// <param name="incCount"> положительно - увеличиваем,
        /// отрицательно - уменьшаем </param>
        private void IncNumberPlaces(int incCount)
        {
            if (incCount == 0)
            {
                return;
            }

            // Shrinking is clamped at the initial count. Example: initial 4, now 6, asked for -3,
            // becomes -2 and leaves 4 slots. A clamp down to zero still goes on to RenameAndRepos.
            if (incCount + this.numbers.Length < this.firstCountNumbers) 
            {
                incCount = this.firstCountNumbers - this.numbers.Length;
            }

            SpriteRenderer[] newPlaces = new SpriteRenderer[0];
            if (incCount > 0)
            {
                newPlaces = new SpriteRenderer[incCount];
                for (int i = 0; i < newPlaces.Length; i++)
                {
                    // New slots are copies of slot 0, parented to this object, and go to the front
                    // of the array, the most significant end.
                    var copyGO = Object.Instantiate(this.numbers[0].gameObject);
                    copyGO.transform.parent = this.transform;
                    copyGO.transform.localScale = Vector3.one;
                    newPlaces[i] = copyGO.GetComponent<SpriteRenderer>();
                }
            } 
            else if (incCount < 0) 
            {
                // Shrinking destroys the last slots and keeps the first ones, which are
                // repositioned afterwards.
                for (int i = this.numbers.Length + incCount; i < this.numbers.Length; i++)
                {
                    Object.DestroyObject(this.numbers[i].gameObject);
                }
            }

            var arr = new SpriteRenderer[this.numbers.Length + incCount];
            for (int i = 0; i < newPlaces.Length; i++)
            {
                arr[i] = newPlaces[i];
            }

            for (int i = newPlaces.Length; i < arr.Length; i++)
            {
                arr[i] = this.numbers[i - newPlaces.Length];
            }

            this.numbers = arr;
            this.RenameAndRepos(incCount, this.scalingIfGreaterNumbers);
        }

        /// <summary>
        /// Задание имени и расчетменя позиции при изменении количества цифр
        /// </summary>
        /// <param name="incCount">инкремент количества разрядов</param>
        /// <param name="scaling">true - авторасчет масштаба </param>
        private void RenameAndRepos(int incCount, bool scaling = true)
        {
            float k = 1f;

            // incCount is already in numbers.Length here.
            int incPos = this.numbers.Length - this.firstCountNumbers;
            int curTotalPlaces = this.firstCountNumbers + incPos;
            int lastPlaceNumber = this.numbers.Length - 1;
            if (scaling && curTotalPlaces != 0)
            {
                if (this.format)
                {
                    // With grouping, every three places add room for one more. Example: initial 4
                    // and 6 places give k = 4 / (6 + 2) = 0.5; without grouping, k = 4 / 6, about
                    // 0.67.
                    k = (float)this.firstCountNumbers / (curTotalPlaces + curTotalPlaces / 3);
                }
                else
                {
                    k = (float)this.firstCountNumbers / curTotalPlaces;
                }
            }

            float delta = this.firstDeltaX * k;
            float width = lastPlaceNumber * delta;
            if (this.format)
            {
                // Adds one spacing per full group of three after the first place, matching the
                // gaps inserted below.
                width += lastPlaceNumber / 3 * delta;
            }

            for (int i = 0; i < this.numbers.Length; i++)
            {
                this.numbers[i].name = "num" + i;
                Vector3 put = Vector3.zero;
                float dx = this.newAlign == Align.Unknown ? -width / 2 :
                            this.newAlign == Align.Right ? -width :
                            0;

                put.x = dx + i * delta;
                if (this.format)
                {
                    int mod = this.numbers.Length % 3;
                    // Adds one spacing per group boundary counted from the right. Example: 5
                    // places give mod 2 and offsets 0, 0, 1, 1, 1, a gap as in 12 345; with 6
                    // places the offsets are 1, 1, 1, 2, 2, 2.
                    put.x += (i + 3 - mod) / 3 * delta;
                }

                this.numbers[i].transform.localPosition = put;
                if (scaling)
                {
                    this.numbers[i].transform.localScale = new Vector3(k, k, 1f);
                }
            }
        }

        /// <summary>
        /// Unknown centres the digits on the origin, Right ends them there and Left starts them
        /// there.
        /// </summary>
        public enum Align
        {
            Unknown = -1,
            Left = 0,
            Right = 1
        }
    }
}
