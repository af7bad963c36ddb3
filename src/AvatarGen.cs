/*
 * Builds an avatar image from ManagerData. A name containing one of six keywords gets a single
 * whole-head sprite with every other child hidden; the keywords are checked in a fixed order, so
 * the first match wins. Any other data gets a face composed from hair, eyes and nose sprites
 * chosen by index. Null data hides the avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarGen : MonoBehaviour {
    public Image hair;
    public Image eyes;
    public Image nose;
    public Image head;

	public void Init(ManagerData aData) {
        if(aData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Matching is by substring, so a name such as "Captain Santa" uses the Captain sprite.
        if (aData.name.Contains("Captain"))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            head.gameObject.SetActive(true);

            head.sprite = GameManager.instance.gameAtlas.GetSprite("avatar_epic1");
            head.SetNativeSize();
            gameObject.SetActive(true);
            return;
        }

        if (aData.name.Contains("Thunder"))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            head.gameObject.SetActive(true);
            head.sprite = GameManager.instance.gameAtlas.GetSprite("head_thunder");
            head.SetNativeSize();
            gameObject.SetActive(true);
            return;
        }
        if (aData.name.Contains("Santa"))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            head.gameObject.SetActive(true);
            head.sprite = GameManager.instance.gameAtlas.GetSprite("avatar_santa");
            head.SetNativeSize();
            gameObject.SetActive(true);
            return;
        }
        if (aData.name.Contains("Jennifer"))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            head.gameObject.SetActive(true);
            head.sprite = GameManager.instance.gameAtlas.GetSprite("avatar_girl1");
            head.SetNativeSize();
            gameObject.SetActive(true);
            return;
        }
        if (aData.name.Contains("Scarlett"))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            head.gameObject.SetActive(true);
            head.sprite = GameManager.instance.gameAtlas.GetSprite("avatar_girl2");
            head.SetNativeSize();
            gameObject.SetActive(true);
            return;
        }
        if (aData.name.Contains("Valentine"))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            head.gameObject.SetActive(true);
            head.sprite = GameManager.instance.gameAtlas.GetSprite("avatar_girl3");
            head.SetNativeSize();
            gameObject.SetActive(true);
            return;
        }

        // The head sprite goes back to the plain face, and every child is switched on again
        // because a special avatar may have hidden them.
        head.sprite = GameManager.instance.gameAtlas.GetSprite("face");
        head.SetNativeSize();

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        gameObject.SetActive(true);
        // Indexes are zero based while sprite names start at 1, e.g. eyes 0 picks "eye1".
        hair.sprite = GameManager.instance.gameAtlas.GetSprite("hair" + (aData.GetHair() + 1));
        ConvertPivot(hair);
        eyes.sprite = GameManager.instance.gameAtlas.GetSprite("eye" + (aData.eyes + 1));
        // Nose indexes above 2 are clamped, so the highest sprite is "nose3"; the clamped value is
        // written back into aData.
        if(aData.nose > 2)
        {
            aData.nose = 2;
        }
        nose.sprite = GameManager.instance.gameAtlas.GetSprite("nose" + (aData.nose + 1));
        ConvertPivot(nose);
    }

    void ConvertPivot(Image imgObj)
    {
        imgObj.SetNativeSize();
        Vector2 spriteSize = imgObj.GetComponent<RectTransform>().sizeDelta;
        // SetNativeSize sets sizeDelta to the sprite's pixel size divided by pixelsPerUnit, so
        // this multiplication gives the size in pixels.
        spriteSize *= imgObj.pixelsPerUnit;

        Vector2 spritePivot = imgObj.sprite.pivot;
        // Converts the sprite's pixel pivot into a 0..1 RectTransform pivot, e.g. pivot (50, 10)
        // on a 100x50 sprite gives (0.5, 0.2), so the image lines up on the sprite's own pivot.
        Vector2 newPivot = new Vector2(spritePivot.x / spriteSize.x, spritePivot.y / spriteSize.y);
        imgObj.GetComponent<RectTransform>().pivot = newPivot;
    }
}
