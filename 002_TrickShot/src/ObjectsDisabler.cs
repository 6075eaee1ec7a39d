/*
 * Debug overlay that draws one IMGUI button per listed object, stacked downward one button height
 * apart, to toggle each object's active state. Objects named in additionalNames are looked up once
 * at Start, and names that match no active object are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectsDisabler : MonoBehaviour
{
    public List<GameObject> gameObjects;

    public List<string> additionalNames;
    public Rect firstButtonPos;

    private void Start()
    {
        gameObjects.AddRange(additionalNames.Select(s => GameObject.Find(s)).Where(go => go != null));
    }

    private void OnGUI()
    {
        GUI.skin.button.fontSize = 50;

        var buttonRect = firstButtonPos;

        foreach (var obj in gameObjects)
        {
            if (GUI.Button(buttonRect, (obj.activeSelf ? "Disable" : "Enable") + " " + obj.name))
                obj.SetActive(!obj.activeSelf);
            buttonRect.y += buttonRect.height;
        }
    }
}
