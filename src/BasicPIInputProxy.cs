/*
 * Base for input handlers that Zenject ticks every frame: Initialize runs the subclass Init once,
 * and each tick calls the subclass Tick only while IsReady returns true.
 */
using Zenject;
using TellaDor;
using TellaDor.Services;

public abstract class BasicPIInputProxy : ITickable, IInitializable
{
    [Inject]
    IInputService inputService;

    protected abstract void Init();
    protected abstract bool IsReady();
    protected abstract void Tick();

    public void Initialize()
    {
        Init();
    }

    void ITickable.Tick()
    {
        if (IsReady())
            Tick();
    }

    /// <summary>
    /// Runs actionToDo only on the frame the mapped input action goes down, so holding the button
    /// fires it once.
    /// </summary>
    protected void CheckInputAndDo(int actionId, System.Action actionToDo)
    {
        if (!inputService.GetButtonDown(actionId))
            return;

        actionToDo();
    }

    protected void CheckInputAndDo(Rewired.Platforms.Windows.WindowsKeyboardKeyCode keyCode, System.Action actionToDo)
    {
        // Keyboard keys are read from the keyboard itself, with no input action between.
        if (!Rewired.ReInput.controllers.Keyboard.GetKeyDown(keyCode))
            return;

        actionToDo();
    }
}
