/*
 * Stores a lives count; every assignment to lives writes the new number into the text of each
 * label in labels.
 */
using UnityEngine;

public class FCBLivesController: MonoBehaviour {
        public UILabel[] labels;

        private int _lives;
        public int lives
        {
            get { return _lives; }
            set
            {
                _lives = value;
                foreach(var label in labels) label.text =_lives.ToString();
            }
                
        }
    }
