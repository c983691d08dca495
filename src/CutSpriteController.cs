/*
 * On enable, waits two frame ends, then writes this object's world x into the sprite material's
 * _xMax, or _xMin when max is true.
 */
using UnityEngine;
using System.Collections;
  
public class CutSpriteController : MonoBehaviour {

  public SpriteRenderer sr;
  public bool max = false;
    
  void OnEnable() {
    StartCoroutine(cut());
  }
    
  IEnumerator cut() {
    yield return new WaitForEndOfFrame();
    yield return new WaitForEndOfFrame();
    Material mat = sr.material;
    mat.SetFloat(!max ? "_xMax" : "_xMin", transform.position.x);
    sr.material = mat;
  }
}
