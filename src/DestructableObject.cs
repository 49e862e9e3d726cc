/*
 * Breakable block that hides its child coins until DestroyObject is called. It then reveals them,
 * plays a sound matching its material and triggers the destroy animation.
 */
using UnityEngine;

public class DestructableObject : MonoBehaviour
{
    public enum ObjectTypes
    {
        BRICK,
        METAL,
        METAL_TWO
    }
    public ObjectTypes Type;
	void Start()
    {
        for (var i = 0; i < transform.childCount; i++)
        {
            Transform t=transform.GetChild(i);
            // Only children tagged Coin are hidden; other children stay visible.
            if(t.gameObject.tag=="Coin")
            {
                t.gameObject.SetActive(false);
            }
        }
    }
    public void DestroyObject()
    {
        // The collider goes off first so nothing collides with the block again while it breaks.
        GetComponent<Collider2D>().enabled = false;
        for (var i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.tag == "Coin")
            {
                t.gameObject.SetActive(true);
            }
        }

        switch (Type)
        {
            case ObjectTypes.BRICK:
                SoundManager.instance.PlaySoundEffect(SoundManager.instance.GEKKO_DESTRUCT_BRICK, 0.5f);
                break;
            case ObjectTypes.METAL:
            // Both metal types share one sound.
            case ObjectTypes.METAL_TWO:
                SoundManager.instance.PlaySoundEffect(SoundManager.instance.GEKKO_DESTRUCT_METAL, 0.5f);
                break;
        }
        GetComponent<Animator>().SetTrigger("destroy");
    }
}
