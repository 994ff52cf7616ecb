/*
 * Makes an array of toggle buttons behave as one exclusive group: selecting any button marks only
 * that one selected and refreshes every button's look.
 */
using UnityEngine;

public class ToggleGroup : MonoBehaviour
{
    public DefaultToggleButton[] buttons;

    /// <summary>
    /// Subscriptions are paired with OnDisable, so a disabled group stops reacting and re-enabling
    /// never adds a second handler.
    /// </summary>
    void OnEnable()
    {
        for(int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onSelect += OnSelect;
        }
    }

    void OnDisable()
    {
        for(int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onSelect -= OnSelect;
        }
    }

    private void OnSelect(DefaultToggleButton selectedBut)
    {
        // All buttons are updated and refreshed, including the one just selected, so the visuals
        // match the group state.
        for(int i = 0; i < buttons.Length; i++)
        {
            DefaultToggleButton but = buttons[i];
            if(selectedBut == but)
            {
                but.isSelected = true;
            }
            else
            {
                but.isSelected = false;
            }
            but.RefreshToggle();
        }
    }
}
