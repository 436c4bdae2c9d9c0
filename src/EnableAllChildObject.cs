/*
 * Caches the direct children once in Awake and turns every one of them back on each time this
 * object is enabled; children added later are not included.
 */
using UnityEngine;

public class EnableAllChildObject : MonoBehaviour
{
    private GameObject[] listChild;

    private void Awake()
    {
        listChild = new GameObject[transform.childCount];
        for (int i = 0; i < listChild.Length; i++)
        {
            listChild[i] = transform.GetChild(i).gameObject;
        }
    }

    private void OnEnable()
    {
        for (int i = 0; i < listChild.Length; i++)
        {
            listChild[i].SetActive(true);
        }
    }
}
