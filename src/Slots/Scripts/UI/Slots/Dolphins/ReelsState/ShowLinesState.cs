/*
 * A view state that shows the first N pay lines, turns on the forEnable group and turns off the
 * forDisable group. On exit it reverses both groups and logs any null entries. The line objects
 * themselves are not reset on exit.
 */
using Scripts.UI.Slots.Shared.StateMachine;
using UnityEngine;

namespace Slots.Scripts.UI.Slots.Dolphins.ReelsState
{
    public class ShowLinesState : MonoBehaviour,IStateMachineState
    {
        [SerializeField]
        private GameObject[] forEnable;

        [SerializeField]
        private GameObject[] forDisable;

        [SerializeField]
        private GameObject[] lines;

        public void OnStartState(IStateMachine stateMachine,params object[] args)
        {
            // Without arguments nothing changes here, but OnEndState still reverses both groups.
            if(args == null || args.Length == 0)
            {
                return;
            }

            foreach(var obj in forEnable)
            {
                obj.SetActive(true);
            }

            foreach(var obj in forDisable)
            {
                obj.SetActive(false);
            }

            // The argument is a line count: 5 activates lines[0] to lines[4] and hides the rest.
            var line=(int)args[0];
            ShowLine(line);
        }

        public void OnEndState()
        {
            for(var i=0;i < forEnable.Length;i++)
            {
                if(forEnable[i] != null)
                {
                    forEnable[i].SetActive(false);
                }
                else
                {
                    LogUtil.E(this,string.Format("Dolphins: forEnable[{0}] is null",i));
                }
            }

            for(var i=0;i < forDisable.Length;i++)
            {
                if(forDisable[i] != null)
                {
                    forDisable[i].SetActive(true);
                }
                else
                {
                    LogUtil.E(this,string.Format("Dolphins: forDisable[{0}] is null",i));
                }
            }
        }

        private void ShowLine(int line)
        {
            for(var i=0;i < lines.Length;i++)
            {
                lines[i].SetActive(i < line);
            }
        }
    }
}
