/*
 * Restores position, rotation and scale from revertTransform, applying them to targetObject when
 * one is set and otherwise to the base class's transform.
 */
using UnityEngine;

public class RevertableMover : Revertable
{
    public GameObject targetObject;

    public override void Revert()
    {
        GetRevertableTransform().position = revertTransform.position;
        GetRevertableTransform().rotation = revertTransform.rotation;
        GetRevertableTransform().localScale = revertTransform.localScale;

    }

    protected override Transform GetRevertableTransform()
    {
        // Unity's bool conversion also treats a destroyed target as absent.
        return targetObject ? targetObject.transform : base.GetRevertableTransform();
    }
}
