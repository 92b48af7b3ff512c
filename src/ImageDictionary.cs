/*
 * Indexes the direct child Images by object name on Awake and shows one at a time through
 * PickImage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ImageDictionary : MonoBehaviour
{

    private Dictionary<string, Image> imDictionary = new Dictionary<string, Image>();

    // Use this for initialization
    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Image im = transform.GetChild(i).GetComponent<Image>();
            if (im != null)
            {
                // Two children with the same name make Dictionary.Add throw.
                imDictionary.Add(im.gameObject.name, im);
            }
        }
    }

    public void PickImage(string name)
    {
        foreach (var item in imDictionary)
        {
            // An unknown name hides every image.
            if (item.Key == name)
            {
                item.Value.gameObject.SetActive(true);
            }
            else
            {
                item.Value.gameObject.SetActive(false);
            }
        }
    }
}
