/*
 * Runs a pick-a-leaf bonus round. A frog drifts back and forth across a row of leaves until the
 * player taps one. It then moves to that leaf and asks the server for the outcome. A nonzero score
 * shows the coefficient, lifts the frog to that row and unlocks the next row; after the last row
 * this object disables itself and enables the super bonus object. A zero score plays the losing
 * animation and, once the info box has paid out its total, ends the bonus game. The coroutines
 * share currentLine, idleLoop and idleMove, so these must stay in step.
 */
using UnityEngine;
using System.Collections;

using UnitySlot;
using static CommonHelper;

namespace FairyLand2
{
	public class BonusController : MonoBehaviour
	{
        [SerializeField]
        GameObject superbonus;

        [SerializeField]
        float leafDistance = 0.85f;

        [SerializeField]
        Transform leafTransform;

        [SerializeField]
        Animator frogAnimator;

        [SerializeField]
        GameObject moveRightTrail;
        [SerializeField]
        GameObject moveLeftTrail;

		[SerializeField]
        InfoBoxBonus infoBoxBonus;

		[SerializeField] private WinLabel[] lineWin;		

        [SerializeField] private Line[] lines;

        /// <summary>
        /// Index of the row being played; BonusLineWin advances it, and it equals lines.Length once
        /// every row is cleared.
        /// </summary>
        private int currentLine;

        /// <summary>
        /// Local position captured in Awake, so that OnEnable returns the frog to its starting spot
        /// for each new round.
        /// </summary>
        private Vector3 startFrogPosition;
        /// <summary>
        /// idleMove is the inner Move coroutine of the current idle pass, and idleLoop is the outer
        /// IdleMove loop; SelectLeaf stops both, because stopping the outer one alone leaves the
        /// inner Move running.
        /// </summary>
        private Coroutine idleMove;
        private Coroutine idleLoop;

		void Awake()
		{
            // InitLine caches the colliders and animators that Activate, Deactivate, ShowLine and
            // SelectLeaf iterate, so it must run before OnEnable touches the rows.
            foreach (var line in lines)
                line.InitLine();

            startFrogPosition = leafTransform.localPosition;
		}

        void OnEnable()
		{			
			foreach (var w in lineWin)
				w.gameObject.SetActive(false);

            // At the start only the first row accepts taps; the other rows are visible but have
            // their colliders off.
            lines[0].ShowLine();            
            lines[0].Activate();

			for (int i = 1; i < lines.Length; i++)
            {
                lines[i].ShowLine();
                lines[i].Deactivate();
            }
			currentLine = 0;
            moveLeftTrail.SetActive(false);
            moveRightTrail.SetActive(false);

            leafTransform.localPosition = startFrogPosition;

            idleLoop = StartCoroutine(IdleMove());

            SoundManager.Instance.Stop("main:bonus:start");                
            SoundManager.Instance.Play("bonus:background");
        }

        void OnDisable()
        {
            StopAllCoroutines();
            CancelInvoke();
        }
        
        /// <summary>
        /// Parameterless entry points, so each leaf's UI event can choose column 0 to 4.
        /// </summary>
        public void Leaf0()
        {
            SelectLeaf(0);
        }
        public void Leaf1()
        {
            SelectLeaf(1);
        }
        public void Leaf2()
        {
            SelectLeaf(2);
        }
        public void Leaf3()
        {
            SelectLeaf(3);
        }
        public void Leaf4()
        {
            SelectLeaf(4);
        }

        /// <summary>
        /// Turns off the current row's colliders so further taps are ignored while the frog moves
        /// and the request is pending.
        /// </summary>
        private void SelectLeaf(int num)
        {
            lines[currentLine].Deactivate();

            StopCoroutine(idleLoop);
            StopCoroutine(idleMove);
            moveRightTrail.SetActive(false);
            moveLeftTrail.SetActive(false);
            StartCoroutine(Move(num));
        }

        /// <summary>
        /// Heads for the right end (4*leafDistance) unless the frog is already there, then
        /// alternates between the ends at leafDistance per second; with 0.85 the ends are 0 and 3.4
        /// and a full pass takes 4 seconds.
        /// </summary>
        IEnumerator IdleMove()
        {
            frogAnimator.Play("frogBonusIdle");
            var x0 = 0f;            
            var x5 = leafDistance*4;

            var x = x0;
            if (leafTransform.localPosition.x < leafDistance*4)
                x = x5;

            while(true)
            {
                idleMove = StartCoroutine(Move(x, leafDistance));
                yield return idleMove;

                x = x == x0 ? x5 : x0;                
            }
        }

        /// <summary>
        /// Each frame the frog steps along x toward xpos by speed*deltaTime. Every half second the
        /// trail for the current direction toggles, so it blinks while the frog moves.
        /// </summary>
        IEnumerator Move(float xpos, float speed)
        {
            var trailTime = 0f;
            while (true)
            {
                yield return new WaitForEndOfFrame();
                trailTime += Time.deltaTime;

                var maxFrameDelta = speed*Time.deltaTime;
                var posDelta = xpos - leafTransform.localPosition.x;
                var sign = Mathf.Sign(posDelta);

                if (trailTime > 0.5f)
                {
                    var go = sign > 0 ? moveRightTrail : moveLeftTrail;                        
                    go.SetActive(!go.activeSelf);
                    trailTime -= 0.5f;
                }

                // Mathf.Sign returns 1 for zero, so posDelta/sign is the remaining distance; once
                // a frame's step exceeds it, the frog snaps exactly onto xpos and the move ends.
                if (maxFrameDelta > posDelta/sign)
                {
                    var position = leafTransform.localPosition;
                    position.x = xpos;
                    leafTransform.localPosition = position;
                    yield break;
                }

                maxFrameDelta *= sign;
                
                var frogPos = leafTransform.localPosition;
                frogPos.x += maxFrameDelta;
                leafTransform.localPosition = frogPos;
            }
        }

        /// <summary>
        /// Moves to x = leafDistance*leafNum (leaf 3 with 0.85 gives 2.55) at four leaf widths per
        /// second, plays select on the row, then sends the safe request; the callback handles the
        /// outcome, and BreakBonus handles failure.
        /// </summary>
        IEnumerator Move(int leafNum)
        {
            float xpos = leafDistance*leafNum;
            float speed = leafDistance*4;
            var move = StartCoroutine(Move(xpos, speed));
            yield return move;

            lines[currentLine].SelectLeaf();

			System.Action bonusResponseHandler = () => {				
				if (GameState.BonusGame.Score != 0)
	            {
	                moveRightTrail.SetActive(false);
	                moveLeftTrail.SetActive(false);          
	                
	                lineWin[currentLine].transform.position = leafTransform.position;		
					StartCoroutine(SetWinLabel(lineWin[currentLine]));
	
	                frogAnimator.Play("frogBonusNextLine");

	                var position = leafTransform.position;
	                // Records how far the frog rose to reach this row, so LastJump can repeat the
	                // same rise above the final row.
	                deltaLineYPos = lines[currentLine].Y - position.y;	                
	                position.y = lines[currentLine].Y;
	                leafTransform.position = position;

	                // On the last row there is no next row to land on, so one extra jump of the
	                // same height follows a second later.
	                if (currentLine + 1 == lines.Length)
	                    Invoke("LastJump", 1f);
	            }
	            else 
	            {
	                frogAnimator.Play("frogBonus");
	                SoundManager.Instance.Play("bonus:die");                 
	                // The 2-second delay lets the losing animation and sound play before the
	                // payout and the end of the game.
	                Invoke("BonusLineLose", 2f);
	            }
			};

			ServerHelper.SafeBonusGame(bonusResponseHandler, BreakBonus, "safe");
			yield break;
        }

        void LastJump()
        {
            frogAnimator.Play("frogBonusNextLine");
            var position = leafTransform.position;
            position.y += deltaLineYPos;
            leafTransform.position = position;
        }

        private float deltaLineYPos;
        /// <summary>
        /// After 0.3 s adds the coefficient to the info box and shows it on the label; after
        /// another second folds it into the full total and moves on to the next row.
        /// </summary>
        private IEnumerator SetWinLabel(WinLabel winLabel)
        {
			yield return new WaitForSeconds(0.3f);						

			infoBoxBonus.Add(GameState.BonusGame.Coef);
			winLabel.Show(GameState.BonusGame.Coef.ToString());		

			yield return new WaitForSeconds(1f);			

			infoBoxBonus.WinApply();
			BonusLineWin();
        }

		/// <summary>
		/// If rows remain, the next row takes taps and the idle drift restarts; otherwise this
		/// object is disabled and the super bonus object enabled.
		/// </summary>
		void BonusLineWin()
		{			
			currentLine++;
			if (currentLine < lines.Length) {
				lines[currentLine].Activate();	
				idleLoop = StartCoroutine(IdleMove());
			}
			else {
				gameObject.SetActive(false);
                superbonus.SetActive(true);
			}
		}

		void BonusLineLose()
		{
			StartCoroutine(infoBoxBonus.EndCoroutine(BreakBonus));
		}

		/// <summary>
		/// Shared end path for a lost round and a failed request: stops the music, all coroutines
		/// and pending invokes, then returns control to the slot controller.
		/// </summary>
		void BreakBonus()
		{
            SoundManager.Instance.Stop("bonus:background");
			StopAllCoroutines();
			CancelInvoke();
			CommonHelper.SlotController.BonusGameEnded();			
		}

        [System.Serializable]
        public class Line
        {            
            public UILabel winLabel;

            [SerializeField]
            GameObject lineRoot;
            [SerializeField]                            
            GameObject[] leafs;
            
            Collider[] leafColliders;
            Animator[] leafAnimators;

            /// <summary>
            /// World y of the row root, used as the height the frog jumps to.
            /// </summary>
            public float Y
            {
                get { return lineRoot.transform.position.y; }
            }

            public void InitLine()
            {
                leafColliders = new Collider[leafs.Length];
                leafAnimators = new Animator[leafs.Length];
                var i = 0;
                foreach (var leaf in leafs)
                {
                    leafColliders[i] = leaf.GetComponent<Collider>();
                    leafAnimators[i] = leaf.GetComponent<Animator>();
                    i++;
                }
            }    

            public void Activate()
            {                
                foreach (var leafCollider in leafColliders)
                    leafCollider.enabled = true;
            }

            public void Deactivate()
            {            
                foreach (var leafCollider in leafColliders)
                    leafCollider.enabled = false;
            }

            /// <summary>
            /// Plays select on every leaf in the row, not just the one chosen.
            /// </summary>
            public void SelectLeaf()
            {
                foreach (var leafAnimator in leafAnimators)
                    leafAnimator.Play("select");
            }

            public void ShowLine()
            {
                lineRoot.SetActive(true);
                foreach (var leafAnimator in leafAnimators)
                    leafAnimator.Play("leaf");
            }
        }
	}
}
