/*
 * Empties the scheme's layout parent before a rebuild by destroying each child that has no Image
 * component. Children that carry an Image stay in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSchemeContainer : MonoBehaviour
{
    public void ClearContainer()
    {
        foreach (Transform child in transform)
        {
            if (IsNotImage(child))
            {
                Destroy(child.gameObject);
            }
        }
        
    }
    private bool IsNotImage(Transform checkedTransform)
    {
        return checkedTransform.GetComponent<Image>() == null;
    }
}
