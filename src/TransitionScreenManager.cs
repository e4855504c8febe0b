/*
 * While enabled, picks a random sprite from spriteImages on every UI state change and shows it on
 * this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TransitionScreenManager : MonoBehaviour {


    [SerializeField]
    private List<Sprite> spriteImages;


    void OnEnable()
    {
        UIManager.OnChangeUIStateEvent += DetermineImage;
    }

    void OnDisable()
    {
        UIManager.OnChangeUIStateEvent -= DetermineImage;
    }

    void DetermineImage (UIState _state)
    {
        // The integer overload of Random.Range excludes the upper bound, so with 4 sprites the
        // index is 0 to 3.
        int SpriteNumber = Random.Range(0, spriteImages.Count);

        GetComponent<Image>().sprite = spriteImages[SpriteNumber];
    }

}
