/*
 * Shows a message passed in OldVersionMenuParams, upper-cased, in bodyText. On OK the window
 * closes itself and loads the Cave scene. Opening completes at once, with no animation.
 */
using UnityEngine;
using System.Collections;

public class OldVersionMenuParams : Window2Params {
    public string message;
}

public class OldVersionMenu : Window2
{
    public InputElement okButton;
    public MultilineText bodyText;

    protected override void Enable()
    {
        okButton.inputAction += OnInputAction;
    }


    protected override void Disable()
    {
        okButton.inputAction -= OnInputAction;
    }


    void OnInputAction(InputElement target, InputElement.InputAction action, IInput input)
    {
        if (action == InputElement.InputAction.UP)
        {
            if (target == okButton)
            {
                CloseSelf();
                SceneLoader.GetInstance().LoadScene("Cave");
            }
        }
    }


    protected override IEnumerator ProcessOpen(Window2Params parameters)
    {
        // Direct cast: parameters must be an OldVersionMenuParams with a non-null message, or this
        // throws.
        var param = (OldVersionMenuParams)parameters;

        bodyText.UpdateText(param.message.ToUpper());

        OnOpenComplete();
        yield break;
    }
}
