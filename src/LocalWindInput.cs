/*
 * Sets the wind direction on the physics environment service from four direction buttons, checked
 * each frame once that service is ready; Init caches one lambda per direction.
 */
using TellaDor.Input.Actions;
using TellaDor.Services;
using Zenject;

public class LocalWindInput : BasicPIInputProxy
{
    [Inject]
    private IPhysicEnvironmentService physicEnvironment;

    private System.Action backWindAction;
    private System.Action frontWindAction;
    private System.Action leftWindAction;
    private System.Action rightWindAction;

    protected override void Init()
    {
        frontWindAction = () => physicEnvironment.SetWindDirection(PhysicEnvironmentService.WindDirection.FRONT);
        backWindAction = () => physicEnvironment.SetWindDirection(PhysicEnvironmentService.WindDirection.BACK);
        leftWindAction = () => physicEnvironment.SetWindDirection(PhysicEnvironmentService.WindDirection.LEFT);
        rightWindAction = () => physicEnvironment.SetWindDirection(PhysicEnvironmentService.WindDirection.RIGHT);
    }

    protected override bool IsReady()
    {
        return physicEnvironment.IsServiceReady;
    }

    /// <summary>
    /// All four are checked each frame; if more than one goes down together, each SetWindDirection
    /// call runs in this order: front, back, left, right.
    /// </summary>
    protected override void Tick()
    {
        CheckInputAndDo((int)Action.FRONTWINDDIRECTION, frontWindAction);
        CheckInputAndDo((int)Action.BACKWINDDIRECTION, backWindAction);
        CheckInputAndDo((int)Action.LEFTWINDDIRECTION, leftWindAction);
        CheckInputAndDo((int)Action.RIGHTWINDDIRECTION, rightWindAction);
    }
}
