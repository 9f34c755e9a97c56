/*
 * Base for control schemes: ControlEngine subscribes these empty virtual handlers to its static
 * events and rotates the current circle at Speed degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SchemeBase : MonoBehaviour
{
    [HideInInspector]
    public ControlScheme SchemeType;
    public float Speed = 150F;
    public virtual void OnFirstCircleSpawnRequest(object sender, EventArgs e)
    {
            
    }
    public virtual void OnCircleDone(object sender, EventArgs e)
    {

    }
    public virtual void OnActiveAreaEnter(object sender, EventArgs e)
    {

    }
    public virtual void OnActiveAreaExit(object sender, EventArgs e)
    {

    }
}
