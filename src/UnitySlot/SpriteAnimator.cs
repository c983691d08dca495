/*
 * Plays a list of sprites on this object's SpriteRenderer at FPS frames per second, driven by a
 * countdown in Update. Play sorts the sprites by name, shows the first one and starts the
 * countdown. Each time the countdown expires, playback moves one frame forward, or backward while
 * Revert is set, and Loop and PingPong decide what happens at the ends. Pause and Resume only
 * switch playing on and off and leave the position alone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnitySlot
{
    public class SpriteAnimator : MonoBehaviour
    {
        public event System.Action EventAnimationComplete = () => { };

        public bool PlayOnAwake;
        public bool Loop;
        public bool PingPong;

        public int FPS = 30;

        public List<Sprite> SpritesData = new List<Sprite>();

        private SpriteRenderer SpriteRenderer;

        private bool IsPlaying;
        private bool CallAnimationComplete;

        private int CurrentSpriteNumber;
        private float NextFrameCountdown;

        private bool Revert;

        void Awake()
        {
            SpriteRenderer = GetComponent<SpriteRenderer>();
            if (PlayOnAwake)
            {
                Play();
            }
        }

        void Update()
        {
            if (!IsPlaying)
            {
                return;
            }

            if (NextFrameCountdown > 0)
            {
                NextFrameCountdown -= Time.deltaTime;

                if (NextFrameCountdown <= 0)
                {
                    // The countdown resets to one frame length and drops any overshoot, so a long
                    // frame delays playback instead of skipping sprites.
                    NextFrameCountdown = 1.0f / FPS;

                    if (!Revert)
                    {
                        NormalDirectionFrameUpdate();
                    }
                    else
                    {
                        ReveseDirectionFrameUpdate();
                    }

                    // Keeps the renderer from reading outside the list, for example index -1 after
                    // a ping-pong turn with a single sprite.
                    if (CurrentSpriteNumber > -1 && CurrentSpriteNumber < SpritesData.Count)
                    {
                        SpriteRenderer.sprite = SpritesData[CurrentSpriteNumber];
                    }
                }
            }
            
            if (CallAnimationComplete)
            {
                CallAnimationComplete = false;
                EventAnimationComplete();
            }
        }

        private void NormalDirectionFrameUpdate()
        {
            CurrentSpriteNumber++;
            if (CurrentSpriteNumber >= SpritesData.Count)
            {
                if (Loop && !PingPong)
                {
                    CurrentSpriteNumber = 0;
                }
                else if (PingPong)
                {
                    Revert = true;
                    // Turns at the second-to-last frame so the end frame isn't shown twice; with 4
                    // sprites the order is 0,1,2,3,2,1,0.
                    CurrentSpriteNumber = SpritesData.Count - 2;
                }
                else
                {
                    // Steps back to the last valid index so the final sprite stays on screen, and
                    // defers the event to the end of Update.
                    CurrentSpriteNumber--;
                    IsPlaying = false;
                    CallAnimationComplete = true;
                }
            }
        }

        private void ReveseDirectionFrameUpdate()
        {
            CurrentSpriteNumber--;
            if (CurrentSpriteNumber < 0)
            {
                if (Loop && !PingPong)
                {
                    CurrentSpriteNumber = SpritesData.Count - 1;
                }
                else if (Loop && PingPong)
                {
                    Revert = false;
                    CurrentSpriteNumber = 0;
                }
                else
                {
                    // A reverse end without looping raises the event at once rather than through
                    // the deferred flag.
                    IsPlaying = false;
                    EventAnimationComplete();
                }
            }
        }

        public float AnimationLength
        {
            get
            {
                // One pass in frames: 4 sprites at 30 FPS give 4/30 s, or 7/30 s with ping-pong,
                // since the turn frame isn't repeated.
                return (float)(SpritesData.Count + (PingPong ? SpritesData.Count - 1 : 0)) / FPS;
            }
        }

        public void Pause()
        {
            IsPlaying = false;
        }

        public void Resume()
        {
            IsPlaying = true;
        }

        public void Play()
        {
            // Sorting by name puts frames in order no matter how they were assigned, and it
            // reorders the caller's list in place.
            SpritesData.Sort((x, y) => string.Compare(x.name, y.name));

            IsPlaying = true;
            Revert = false;
            CurrentSpriteNumber = 0;
            SpriteRenderer.sprite = SpritesData[CurrentSpriteNumber];
            NextFrameCountdown = 1.0f / FPS;
        }

        public void Play(List<Sprite> spriteData, bool pingPong = false, bool loop = false)
        {
            SpritesData = spriteData;
            PingPong = pingPong;
            Revert = false;
            Loop = loop;
            Play();
        }
    }
}
