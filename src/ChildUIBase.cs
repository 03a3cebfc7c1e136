/*
 * Empty virtual lifecycle hooks that subclasses override as needed; none of them does anything
 * here.
 */
using UnityEngine;

public class ChildUIBase : MonoBehaviour
{
    public virtual void Init() { }

    public virtual void Show() { }

    public virtual void Hide() { }

    public virtual void UpdateUI() { }

    public virtual void CompletelyHided() { }
}
