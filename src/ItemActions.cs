/// <summary>
/// Contains all UI actions(it's not SRP principle, but made Item object lighter)
/// Definition - all classes have single purpose, and there's no reason to change
/// all of them at once
/// </summary>
public class ItemActions
{
    /// <summary>
    /// Should be called, when object's state was changed to
    /// Enter
    /// </summary>
    public System.Action OnEnterState;

    /// <summary>
    /// Should be cllaed when, when object's state was changed to
    /// Leave
    /// </summary>
    public System.Action OnLeaveState;

    /// <summary>
    /// Called, when image of item was clicked
    /// </summary>
    public System.Action OnImageClicked;

    /// <summary>
    /// Called, when button Buy was clicked
    /// </summary>
    public System.Action OnBtnBuyClicked;

    /// <summary>
    /// Called, when Item base was changed
    /// </summary>
    public System.Action OnItemChanged;
}
