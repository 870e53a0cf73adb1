/*
 * Base component with two empty virtual hooks for subclasses and two protected handlers. One
 * handler adds a DialogWindow to this GameObject showing goal-accomplishment texts; the other
 * reports an unlocked trophy to OpenFeint.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIREREN;

public class GameManager : MonoBehaviour
{
    public virtual void WindowOpened(string windowType)
    {
    }

    public virtual void AllowPlay( bool allow )
    {
    }



    protected void onGoalAccomplishmentNotified( List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts )
    {
        if (texts != null)
        {
            DialogWindow window = gameObject.AddComponent<DialogWindow>();

            window.SetTextsToDisplay(texts);
        }
    }

    protected void onTrophyUnlocked(int id)
    {
        if (OpenFeint.hasUserApprovedFeint)
        {
            // Trophy ids are 1-based: id 1 reads entry 0 of the correspondence table.
            OpenFeint.UpdateAchievement((long)Trophies.OPENFAINT_ID_CORRESPONDANCE[id-1],100,true);
        }        
    }
}
