/*
 * On the first Update across all instances, picks a random number from 1 to 4 and gives five child
 * sprites names built from that number and fixed suffixes. The static OneOnly flag makes the pick
 * happen once; ChangeLogo can also be called directly.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class randomlogo : MonoBehaviour
{
    UISprite sprite;
    UISprite sprite1;
	UISprite sprite2;
	UISprite sprite3;
	UISprite sprite4;

    /// <summary>
    /// Shared by every instance, so once set, no instance picks again.
    /// </summary>
    public static bool OneOnly=false;
    public static randomlogo rl=null;
    void Awake() {
        rl = this;
		// The child sprites are looked up by fixed names in Awake.
		sprite = transform.FindChild ("Sprite").GetComponent<UISprite> ();
		sprite1 = transform.FindChild ("Sprite1").GetComponent<UISprite> ();
		sprite2 = transform.FindChild ("Sprite2").GetComponent<UISprite> ();
		sprite3 = transform.FindChild ("Sprite3").GetComponent<UISprite> ();
		sprite4 = transform.FindChild ("Sprite4").GetComponent<UISprite> ();
        Debug.Log("randomlogo" + transform.FindChild("Sprite").name);
    }
    void Start () {
     
    }
	
    // Update is called once per frame
    void Update ()
    {
        if (OneOnly==false)
        {
            OneOnly = true;
            randomLogo();
        }
    }
    public void randomLogo()
    {
        // The integer Range excludes its upper bound, so the result is 1, 2, 3 or 4.
        int r = UnityEngine.Random.Range(1, 5);
        ChangeLogo(r);
    }
    public void ChangeLogo(int number)
    {
        // The number prefixes each name; for example, 3 gives "3LOGO" and "3chong".
        sprite.spriteName = number + "LOGO";
		sprite1.spriteName =number+ "chong";
		sprite2.spriteName =number+ "chong1";
		sprite3.spriteName =number+ "su";
		sprite4.spriteName =number+ "su1";
    }
}
