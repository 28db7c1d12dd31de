/*
 * Empty base type that groups scenery-specific settings under ConfigurableSetting.
 */
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    public class ScenerySetting : ConfigurableSetting
    {

    }
}
