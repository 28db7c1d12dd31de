/*
 * Declares two CreateLoginFSM overloads returning a GameObject; one of them takes a product and a
 * country.
 */
using UnityEngine;

namespace TellaDor.Login
{
    public interface IExtendedLoginFsmFactory
    {
        GameObject CreateLoginFSM(string product, string country);
        GameObject CreateLoginFSM();
    }
}
