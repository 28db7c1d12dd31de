/*
 * At initialization, finds every AGX Shape in the scene and gives each one a newly generated UUID
 * through a Uuid component. It then records, in the CollisionController's uuidTagDictionary, each
 * UUID string mapped to the first tag of that shape's MultiTag. A CollisionController is required
 * on the same GameObject.
 */
using AGXUnity;
using AGXUnity.Collide;
using AGXUnity.IO;
using agx;
using System.Collections.Generic;
using UnityEngine;
using Uuid = AGXUnity.IO.Uuid;

/// <summary>
/// Clase dedicada a buscar todas las shapes en escena, generar sus uds y guardarlos como tags en el collisioncontroller.
/// </summary>
[RequireComponent(typeof(CollisionController))]
public class FindAGXObjects : ScriptComponent
{
    private List<Shape> objectsList = new List<Shape>();
    private CollisionController infractionsController;

    protected override bool Initialize()
    {
        infractionsController = GetComponent<CollisionController>(); 
        FindAll();
        return base.Initialize();
    }

    private void FindAll()
    {
        var shapes = FindObjectsOfType<AGXUnity.Collide.Shape>();


        // When no shapes are found, objectsList and the dictionary keep their previous contents.
        if (shapes.Length != 0)
        {

            UuidGenerator gen = new UuidGenerator();

            objectsList.Clear();
            infractionsController.uuidTagDictionary.Clear();

            for (int i = 0; i < shapes.Length; ++i)
            {
                objectsList.Add(shapes[i]);
                // A Uuid component is added only when missing. The shape is then initialized
                // before its UUID is replaced by a freshly generated one, so any previous value is
                // discarded.
                if (objectsList[i].GetComponent<Uuid>() == null) objectsList[i].gameObject.AddComponent<Uuid>(); 
                objectsList[i].GetInitialized<Shape>();
                objectsList[i].gameObject.GetComponent<Uuid>().Native = gen.generate();
                if (objectsList[i].GetComponent<MultiTag>())
                {
                    // Only Tags[0] is stored, so a MultiTag whose Tags is empty would fail here;
                    // shapes without a MultiTag just log a warning and get no entry.
                    infractionsController.uuidTagDictionary.Add(objectsList[i].gameObject.GetComponent<Uuid>().Native.str(), objectsList[i].GetComponent<MultiTag>().Tags[0].ToString());
                }
                else
                {
                    Debug.LogWarning("El gameobject " + objectsList[i].name + "no tiene el componente Multitag asignado");
                }
            }
        }
    }
}
