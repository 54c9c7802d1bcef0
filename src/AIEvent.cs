/*
 * A toggleable AI event holding conditions and an AIBoolean, cloned through CloneObject.Clone.
 */
using System;
using UnityEngine;

[Serializable]
public class AIEvent : ICloneable {
    public bool enabled = true;
    [HideInInspector]
    public bool conditionsToggle;
	public AIBoolean boolean;
    /// <summary>
    /// Starts empty, not null.
    /// </summary>
    public AICondition[] conditions = new AICondition[0];

    public object Clone () {
        return CloneObject.Clone(this, true);
    }
}
