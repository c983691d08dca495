/*
 * Each frame shows the sprite at the inherited step index on this object's UI2DSprite. Nothing is
 * drawn until Start has found that component. sprites needs an entry for every step value.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class GnomeInfoDoubleStep : RiskStepController
{
    public Sprite[] sprites;
    private UI2DSprite _sprite;

    private void Start()
    {
        _sprite = GetComponent<UI2DSprite>();
    }

    protected override void Update()
    {
        if (_sprite == null)
            return;
        _sprite.sprite2D = sprites[step];
    }
}
