/*
 * On start, shows one randomly chosen entry of sprites on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadRandomizer : MonoBehaviour
{
    public Sprite[] sprites;

    void Start()
    {
        GetComponent<Image>().sprite = sprites[Random.Range(0, sprites.Length)];
    }
}
