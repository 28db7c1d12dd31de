/// <summary>
/// A cockpit widget the Leap Motion fingertip ray can hover and click.
/// </summary>
public interface IVRLeapInteractable
{
    void OnClick();
    void OnHover();
    void OnNormal();
    Status CurrentStatus();
}
