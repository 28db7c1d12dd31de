/*
 * Declares a callback that receives one flag: whether under a ceiling.
 */
namespace TellaDor.Services
{
    public delegate void CeilingChanged(bool isUnderCeiling);
}
