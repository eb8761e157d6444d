/*
 * Base component for skill-tree pages, with empty virtual Init and Upgrade hooks for subclasses.
 */
using UnityEngine;

public class SkillsPage : MonoBehaviour
{
    public virtual void Init()
    {

    }

    public virtual void Upgrade()
    {
        
    }
}
