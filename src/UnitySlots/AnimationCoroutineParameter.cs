/*
 * Mutable state a frame-animation coroutine keeps per object; ToString formats it for logs and
 * needs obj to be set.
 */
using System;
using UnityEngine;


namespace UnitySlots {
	class AnimationCoroutineParameter {
		public GameObject obj;
		public SpriteRenderer spriteRenderer;
		public int frame;
		public AnimationLoop Loop;
		public bool removed;
		public float time;
		public int step = 1;
		
		public override string ToString ()
		{
			return string.Format ("[Object = {0}, Current Frame =  {1}, Current Time = {2}, Loop = {3}, Step = {4}]",
			                      obj.name, frame, time, Loop, step);
		}
	}
}
