/*
 * Holds a list of object prefabs and a synced index into it. When the index changes and falls
 * within the list, the chosen prefab's effect is spawned under VFXParent and that parent's first
 * child is destroyed.
 */
using Mirror;
using UnityEngine;

public class PlayerObjects : NetworkBehaviour
{
    [SerializeField] GameObject[] listObjects;

    [SerializeField] Transform VFXParent;

    [SyncVar(hook = nameof(ChangeObject))]
    public int activeObjIndex = -1;

    public int NetworkactiveObjIndex
    {
        set
        {
            int old = activeObjIndex;
            activeObjIndex = value;
            if (old != value) ChangeObject(old, value);
        }
    }

    public int FindObject(Object obj)
    {
        string id = obj.id;
        int index = -1;
        // The loop always runs to the end, so with duplicate ids the last match wins; no match
        // returns -1.
        for(int i = 0; i < listObjects.Length; i++)
        {
            if (id == listObjects[i].GetComponent<Object>().id)
            {
                index = i;
            }
        }

        return index;
    }

    void ChangeObject(int lastInt, int newInt)
    {
        if (activeObjIndex >= 0 && activeObjIndex < listObjects.Length)
        {
            Instantiate(listObjects[activeObjIndex].GetComponent<Object>().vfx, transform.position, transform.rotation, VFXParent);
            Destroy(VFXParent.GetChild(0).gameObject);
        }
    }
}
