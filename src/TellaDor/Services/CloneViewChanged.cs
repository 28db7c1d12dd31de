/*
 * Declares a callback that receives one flag turning clone view on or off.
 */
namespace TellaDor.Services
{
    public delegate void CloneViewChanged(bool cloneView);
}
