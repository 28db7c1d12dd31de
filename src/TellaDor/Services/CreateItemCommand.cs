using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The editor's request to place a new item of the prefab at a position. The editor's scene
    /// service executes it, and a click in the scene then places the same prefab again.
    /// </summary>
    public class CreateItemCommand
    {
        private readonly GameObject prefab;
        private readonly TMItemType type;
        private readonly Vector3 position;
        private readonly ITrainingManagerEditorSceneService sceneService;

        public CreateItemCommand(GameObject prefab, TMItemType type, Vector3 position, ITrainingManagerEditorSceneService sceneService)
        {
            this.prefab = prefab;
            this.type = type;
            this.position = position;
            this.sceneService = sceneService;
        }

        public GameObject Prefab => prefab;

        public TMItemType Type => type;

        public GameObject Execute() => sceneService.CreateItem(prefab, type, position);
    }
}
