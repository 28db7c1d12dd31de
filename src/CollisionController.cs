/*
 * Turns contacts between two physics objects, identified by uuid, into debug log lines that depend
 * on the kind of each object. uuidTagDictionary maps each uuid to one of the eight tag constants
 * and is filled from outside. CheckCollisionObjects resolves both uuids, stores the tags and the
 * velocity in fields, then dispatches on the first object's tag to a handler that switches on the
 * second object's tag. Pairs are directional: each handler lists its own partners, and an unlisted
 * pair logs nothing. Lines prefixed "C ->" include the velocity, while "X ->" lines do not.
 */
using System.Collections.Generic;
using TellaDor.Services.Algoryx;
using UnityEngine;
using Zenject;

public class CollisionController : MonoBehaviour
{
    /// <summary>
    /// tagObjectA, tagObjectB and _velocity hold the values from the latest CheckCollisionObjects
    /// call; the handlers read tagObjectA and _velocity from these fields instead of taking them as
    /// parameters.
    /// </summary>
    private string tagObjectA;
    private string tagObjectB;
    double _velocity;

    /// <summary>
    /// Keys are uuids and values should be one of the tag strings below; any other value is
    /// accepted but matches no case and produces no log.
    /// </summary>
    public Dictionary<string, string> uuidTagDictionary = new Dictionary<string, string>();

    /// <summary>
    /// The switch statements match only these constants, so a tag must equal one of them exactly,
    /// including case.
    /// </summary>
    private const string vehicle = "Vehicle_AGX";
    private const string fork = "Fork_AGX";
    private const string pallet = "Pallet_AGX";
    private const string wall = "Wall_AGX";
    private const string ground = "Ground_AGX";
    private const string shelving = "Shelving_AGX";
    private const string load = "Load_AGX";
    private const string forniture = "Furniture_AGX";
    
    
    // Start is called before the first frame update
    void Start()
    {
    }


    public void CheckCollisionObjects(string uuidObjectA, string uuidObjectB, double velocity)
    {
        // If either uuid is missing, the call returns without touching the stored fields, so they
        // still hold the previous pair.
        if (uuidTagDictionary.ContainsKey(uuidObjectA) && uuidTagDictionary.ContainsKey(uuidObjectB))
        {
            tagObjectA = uuidTagDictionary[uuidObjectA];
            tagObjectB = uuidTagDictionary[uuidObjectB];
            _velocity = velocity;
            // Dispatch uses object A only. For example, A tagged Pallet_AGX and B tagged Fork_AGX
            // with velocity 1.5 reaches PalletCollisions and logs "C -> Pallet_AGX Impact with
            // Fork_AGX At Velocity 1.5"; swapping them reaches ForkCollisions, which also logs a C
            // line for the pallet.
            switch (tagObjectA)
            {
                case vehicle:
                    VehicleCollisions(tagObjectB);
                    break;
                case fork:
                    ForkCollisions(tagObjectB);
                    break;
                case pallet:
                    PalletCollisions(tagObjectB);
                    break;
                case load:
                    LoadCollisions(tagObjectB);
                    break;
                case wall:
                    WallCollisions(tagObjectB);
                    break;
                case forniture:
                    FornitureCollisions(tagObjectB);
                    break;
                case shelving:
                    ShelvingCollisions(tagObjectB);
                    break;
                case ground:
                    GroundCollisions(tagObjectB);
                    break;
            }
        }
    }
    
    public void CheckSensorObjects()
    {
        
    }
    
    /// <summary>
    /// A vehicle logs an X line for pallet, load, wall, furniture and shelving; contacts with a
    /// fork, the ground or another vehicle are ignored.
    /// </summary>
    void VehicleCollisions(string objectContact)
    {
        switch (objectContact)
        {
            case pallet:
                Debug.Log("X -> "+tagObjectA+"Impact with "+objectContact);
                break;
            case load:
                Debug.Log("X -> "+tagObjectA+"Impact with "+objectContact);
                break;
            case wall:
                Debug.Log("X -> "+tagObjectA+"Impact with "+objectContact);
                break;
            case forniture:
                Debug.Log("X -> "+tagObjectA+"Impact with "+objectContact);
                break;
            case shelving:
                Debug.Log("X -> "+tagObjectA+"Impact with "+objectContact);
                break;
        }
    }
    
    /// <summary>
    /// Only the fork-pallet pair carries the velocity; the other listed partners log X lines, and a
    /// vehicle, the ground or another fork logs nothing.
    /// </summary>
    void ForkCollisions(string objectContact)
    {
        switch (objectContact)
        {
            case pallet:
                Debug.Log("C -> "+tagObjectA+" Impact with "+objectContact+" At Velocity "+_velocity);
                break;
            case load:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case wall:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case forniture:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case shelving:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
        }
    }
    
    /// <summary>
    /// A pallet logs the velocity with fork, load, shelving and ground, and an X line with vehicle,
    /// wall and furniture; pallet against pallet is not listed.
    /// </summary>
    void PalletCollisions(string objectContact)
    {
        switch (objectContact)
        {
            case vehicle:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case fork:
                Debug.Log("C -> "+tagObjectA+" Impact with "+objectContact+" At Velocity "+_velocity);
                break;
            case load:
                Debug.Log("C -> "+tagObjectA+" Impact with "+objectContact+" At Velocity "+_velocity);
                break;
            case wall:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case forniture:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case shelving:
                Debug.Log("C -> "+tagObjectA+" Impact with "+objectContact+" At Velocity "+_velocity);
                break;
            case ground:
                Debug.Log("C -> "+tagObjectA+" Impact with "+objectContact+" At Velocity "+_velocity);
                break;
        }
    }
    
    /// <summary>
    /// All eight tags are listed here, and each produces an X line without velocity.
    /// </summary>
    void LoadCollisions(string objectContact)
    {
        switch (objectContact)
        { 
            case vehicle:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
                case fork:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
                case pallet:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
                case load:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
                case wall:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
                case forniture:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
                case shelving:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
                case ground:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
        }
    }
    
    /// <summary>
    /// A wall reacts only to vehicle, fork, pallet and load; shelving, furniture, ground and wall
    /// partners are ignored.
    /// </summary>
    void WallCollisions(string objectContact)
    {
        switch (objectContact)
        {
            case vehicle:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
                case fork:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
                case pallet:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
                case load:
                    Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                    break;
        }
    }
    
    /// <summary>
    /// Furniture logs X lines for every partner except wall and furniture itself.
    /// </summary>
    void FornitureCollisions(string objectContact)
    {
        switch (objectContact)
        {
            case vehicle:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case fork:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case pallet:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case load:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case shelving:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case ground:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
        }
    }
    
    /// <summary>
    /// Shelving logs the velocity only against a pallet, which matches the pallet handler's
    /// shelving case, so that pair logs a C line in either order; load is not listed as a partner.
    /// </summary>
    void ShelvingCollisions(string objectContact)
    {
        switch (objectContact)
        {
            case vehicle:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case fork:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case pallet:
                Debug.Log("C -> "+tagObjectA+" Impact with "+objectContact+" At Velocity "+_velocity);
                break;
            case wall:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case forniture:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case shelving:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
            case ground:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
        }
    }
    
    /// <summary>
    /// The ground reacts only to pallet, with velocity, and to load; vehicle contacts with the
    /// ground, for example, log nothing.
    /// </summary>
    void GroundCollisions(string objectContact)
    {
        switch (objectContact)
        {
            case pallet:
                Debug.Log("C -> "+tagObjectA+" Impact with "+objectContact+" At Velocity "+_velocity);
                break;
            case load:
                Debug.Log("X -> "+tagObjectA+" Impact with "+objectContact);
                break;
        }
    }
}
