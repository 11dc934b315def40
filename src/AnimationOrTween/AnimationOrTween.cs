namespace AnimationOrTween
{
    public enum DisableCondition
    {
        /// <summary>
        /// Reverse is -1 and forward is 1, so the sign matches Direction.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward
    }

    /// <summary>
    /// Direction that the tween activation should take.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Toggle is 0, which is neither direction.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// How to react to play calls when the tween is already enabled.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// How to react when play is called on a disabled tween.
        /// </summary>
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }

    /// <summary>
    /// How the tween should be triggered.
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// Plain events come first. The True and False variants follow each one.
        /// </summary>
        OnClick = 0,
        OnHover = 1,
        OnPress = 2,
        OnHoverTrue = 3,
        OnHoverFalse = 4,
        OnPressTrue = 5,
        OnPressFalse = 6,
        OnActivate = 7,
        OnActivateTrue = 8,
        OnActivateFalse = 9,
        OnDoubleClick = 10,
        OnSelect = 11,
        OnSelectTrue = 12,
        OnSelectFalse = 13,
    }
}
