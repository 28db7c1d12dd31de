/*
 * Holds a whole exercise as one XML-serializable object: spawn points, assets, log-sim assets,
 * triggers, pallets, script lists, goals, infractions, resources, routes and options. Init gives
 * every collection and Options a fresh value and runs from the injected constructor, so the Add,
 * Get, Remove and Modify helpers work straight away. Lookups scan a list in order and return the
 * first item whose key matches, or null. Goals and infractions are added or updated by key, while
 * other items go through AddWithCheck and RemoveWithCheck. SaveFile writes the object to disk and
 * ToXml returns the same XML as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using VehicleFactory;
using Zenject;

namespace TrainingManager
{
    public partial class TmExercise : IDisposable
    {
        /// <summary>
        /// Zenject builds the exercise through this constructor. XmlSerializer also needs a public
        /// parameterless constructor, so a loaded exercise starts from Init's state before the
        /// file's values are applied.
        /// </summary>
        [Inject]
        public TmExercise()
        {
            Init();
        }
        /// <summary>
        /// Replaces each collection with a new empty one and Options with its defaults, discarding
        /// earlier content. Calling it again after Dispose makes the object usable again.
        /// </summary>
        public void Init()
        {
            SpawnPoints = new List<TMSpawnPoint>();
            Assets = new List<TMAsset>();
            LogSimAssets = new List<TMLogSimAsset>();
            Triggers = new List<TMTrigger>();
            Pallets = new List<TMPallet>();
            UserVehicleScripts = new List<TMScript>();
            RuntimeScripts = new List<TMScript>();
            Resources = new List<TMResource>();
            Goals = new List<TMGoal>();
            Infractions = new List<TMInfraction>();

            Routes = new TellaDor.Services.TrainingManager.Routes();
            FreeRoutes = new List<RouteCreator.FreeRouteController>();
            CircuitLines = new List<RouteCreator.CircuitLineController>();

            Options = new Options();
        }
        public bool LoadExercise(string path)
        {
            return false;
        }
        /// <summary>
        /// Replaces the goal list rather than merging into it. The new list is a copy, so later
        /// changes to the caller's list do not reach Goals; a null argument makes the List
        /// constructor throw ArgumentNullException.
        /// </summary>
        public void AddGoals(List<TMGoal> goals)
        {
            var newGoals = new List<TMGoal>(goals);
            Goals = null;

            Goals = newGoals;
        }
        /// <summary>
        /// Adds or updates by Alias. If a goal with that alias exists, only its Repetitions is
        /// overwritten and the passed object is not stored. For example, goals {a:2} followed by
        /// AddGoal(a, 5) leaves one goal a with 5 repetitions.
        /// </summary>
        public void AddGoal(TMGoal goal)
        {
            foreach (var existing in Goals)
            {
                if (existing.Alias == goal.Alias)
                {
                    existing.Repetitions = goal.Repetitions;
                    return;
                }
            }

            Goals.Add(goal);
        }
        public void RemoveGoal(string alias)
        {
            // Only the first goal with the alias is removed, and an unknown alias leaves the list
            // unchanged.
            var goal = Goals.FirstOrDefault(x => x.Alias == alias);
            if (ObjectUtil.IsNotNull(goal))
                Goals.Remove(goal);
        }
        public TMGoal GetGoal(string alias)
        {
            TMGoal goal = null;
            // The loop stops at the first match, so it returns null for an empty list or an
            // unknown alias.
            for (int i = 0; i < Goals.Count && goal == null; i++)
            {
                if (Goals[i].Alias == alias)
                    goal = Goals[i];
            }
            return goal;
        }
        /// <summary>
        /// Follows the same add-or-update rule as AddGoal, keyed on Id. An existing entry keeps its
        /// object and only takes the new Points.
        /// </summary>
        public void AddInfraction(TMInfraction infraction)
        {
            foreach (var existing in Infractions)
            {
                if (existing.Id == infraction.Id)
                {
                    existing.Points = infraction.Points;
                    return;
                }
            }

            Infractions.Add(infraction);
        }
        public void RemoveInfraction(string id)
        {
            // Removes only the first infraction with that Id.
            var infraction = Infractions.FirstOrDefault(x => x.Id == id);
            if (ObjectUtil.IsNotNull(infraction))
                Infractions.Remove(infraction);
        }
        public TMInfraction GetInfraction(string id)
        {
            TMInfraction infraction = null;
            for (int i = 0; i < Infractions.Count && infraction == null; i++)
            {
                if (Infractions[i].Id == id)
                    infraction = Infractions[i];
            }
            return infraction;
        }
        /// <summary>
        /// Duplicate handling and the returned flag come from the AddWithCheck extension.
        /// </summary>
        public bool AddSpawnPoint(TMSpawnPoint spawnPoint)
        {
            return this.SpawnPoints.AddWithCheck(spawnPoint);
        }
        public bool RemoveSpawnPoint(TMSpawnPoint spawnPoint)
        {
            return this.SpawnPoints.RemoveWithCheck(spawnPoint);
        }
        /// <summary>
        /// Looks up by Id first. When no Id matches, GetSpawnPoint returns null, and that null is
        /// what RemoveWithCheck receives.
        /// </summary>
        public bool RemoveSpawnPoint(int spawnpointId)
        {
            var spawnPoint = GetSpawnPoint(spawnpointId);
            return this.SpawnPoints.RemoveWithCheck(spawnPoint);
        }
        /// <summary>
        /// Copies source's values onto destination in place, so existing references to destination
        /// stay valid. Scripts is copied by reference, which leaves both objects sharing one script
        /// list. Neither object has to be in SpawnPoints.
        /// </summary>
        public void ModifySpawnPoint(TMSpawnPoint source, TMSpawnPoint destination)
        {
            destination.Id = source.Id;
            destination.Name = source.Name;
            destination.Position = source.Position;
            destination.Angle = source.Angle;
            destination.InitialSpawnPoint = source.InitialSpawnPoint;
            destination.Enabled = source.Enabled;
            destination.Scripts = source.Scripts;
        }
        public TMSpawnPoint GetSpawnPoint(int spawnpointId)
        {
            TMSpawnPoint spawnpoint = null;
            for (int i = 0; i < SpawnPoints.Count && spawnpoint == null; i++)
            {
                if (SpawnPoints[i].Id == spawnpointId)
                    spawnpoint = SpawnPoints[i];
            }
            return spawnpoint;
        }
        /// <summary>
        /// Returns the first spawn point flagged InitialSpawnPoint in list order, or null when none
        /// is flagged. If several are flagged, the later ones are never returned.
        /// </summary>
        public TMSpawnPoint GetInitialSpawnPoint()
        {
            foreach (var spawnpoint in this.SpawnPoints)
            {
                if (spawnpoint.InitialSpawnPoint)
                    return spawnpoint;
            }
            return null;
        }
        public bool AddAsset(TMAsset asset)
        {
            return this.Assets.AddWithCheck(asset);
        }
        public bool RemoveAsset(TMAsset asset)
        {
            return this.Assets.RemoveWithCheck(asset);
        }
        /// <summary>
        /// Uses the same lookup-then-remove path as RemoveSpawnPoint(int), so an unknown Id passes
        /// null on.
        /// </summary>
        public bool RemoveAsset(int assetId)
        {
            var asset = GetAsset(assetId);
            return this.Assets.RemoveWithCheck(asset);
        }
        /// <summary>
        /// Copies in place like ModifySpawnPoint, and afterwards source and destination share one
        /// Scripts list.
        /// </summary>
        public void ModifyAsset(TMAsset source, TMAsset destination)
        {
            destination.Id = source.Id;
            destination.Name = source.Name;
            destination.Prefab = source.Prefab;
            destination.Guid = source.Guid;
            destination.Position = source.Position;
            destination.Angle = source.Angle;
            destination.Size = source.Size;
            destination.Enabled = source.Enabled;
            destination.Scripts = source.Scripts;
        }

        /// <summary>
        /// Ids are not checked for uniqueness here, so a duplicated Id resolves to the earliest
        /// asset in the list.
        /// </summary>
        public TMAsset GetAsset(int assetId)
        {
            TMAsset asset = null;
            for (int i = 0; i < Assets.Count && asset == null; i++)
            {
                if (Assets[i].Id == assetId)
                    asset = Assets[i];
            }
            return asset;
        }
        public bool AddLogSimAsset(TMLogSimAsset logSimAsset)
        {
            return this.LogSimAssets.AddWithCheck(logSimAsset);
        }
        public bool RemoveLogSimAsset(TMLogSimAsset logSimAsset)
        {
            return this.LogSimAssets.RemoveWithCheck(logSimAsset);
        }
        public bool RemoveLogSimAsset(int logSimAssetId)
        {
            var logSimAsset = GetLogSimAsset(logSimAssetId);
            return this.LogSimAssets.RemoveWithCheck(logSimAsset);
        }
     
        /// <summary>
        /// Copies in place, and the Scripts list becomes shared between the two objects.
        /// </summary>
        public void ModifyLogSimAsset(TMLogSimAsset source, TMLogSimAsset destination)
        {
            destination.Id = source.Id;
            destination.Name = source.Name;
            destination.Prefab = source.Prefab;
            destination.Guid = source.Guid;
            destination.Position = source.Position;
            destination.Angle = source.Angle;
            destination.Size = source.Size;
            destination.Enabled = source.Enabled;
            destination.Scripts = source.Scripts;
        }

        /// <summary>
        /// Returns the first log-sim asset with the Id, or null.
        /// </summary>
        public TMLogSimAsset GetLogSimAsset(int logSimAssetId)
        {
            TMLogSimAsset asset = null;
            for (int i = 0; i < LogSimAssets.Count && asset == null; i++)
            {
                if (LogSimAssets[i].Id == logSimAssetId)
                    asset = LogSimAssets[i];
            }
            return asset;
        }
        public bool AddTrigger(TMTrigger trigger)
        {
            return this.Triggers.AddWithCheck(trigger);
        }
        /// <summary>
        /// Copies in place. The destination keeps its identity, and Scripts ends up shared with
        /// source.
        /// </summary>
        public void ModifyTrigger(TMTrigger source, TMTrigger destination)
        {
            destination.Id = source.Id;
            destination.Name = source.Name;
            destination.Position = source.Position;
            destination.Angle = source.Angle;
            destination.Size = source.Size;
            destination.Enabled = source.Enabled;
            destination.HaloType = source.HaloType;
            destination.Scripts = source.Scripts;
        }
        public bool RemoveTrigger(TMTrigger trigger)
        {
            return this.Triggers.RemoveWithCheck(trigger);
        }
        public bool RemoveTrigger(int triggerId)
        {
            var trigger = GetTrigger(triggerId);
            return this.Triggers.RemoveWithCheck(trigger);
        }
        /// <summary>
        /// Returns the first trigger with the Id, or null.
        /// </summary>
        public TMTrigger GetTrigger(int triggerId)
        {
            TMTrigger trigger = null;
            for (int i = 0; i < Triggers.Count && trigger == null; i++)
            {
                if (Triggers[i].Id == triggerId)
                    trigger = Triggers[i];
            }
            return trigger;
        }
        public bool AddPallet(TMPallet pallet)
        {
            return this.Pallets.AddWithCheck(pallet);
        }
        /// <summary>
        /// Copies in place, including weight, shader type and physics flag, and Scripts ends up
        /// shared with source.
        /// </summary>
        public void ModifyPallet(TMPallet source, TMPallet destination)
        {
            destination.Id = source.Id;
            destination.Name = source.Name;
            destination.Position = source.Position;
            destination.Angle = source.Angle;
            destination.Enabled = source.Enabled;
            destination.Type = source.Type;
            destination.Weight = source.Weight;
            destination.ShaderType = source.ShaderType;
            destination.Physics = source.Physics;
            destination.Scripts = source.Scripts;
        }
        /// <summary>
        /// Looks up by Id and passes the result, null when nothing matches, to RemoveWithCheck.
        /// </summary>
        public bool RemovePallet(int palletId)
        {
            var pallet = GetPallet(palletId);
            return this.Pallets.RemoveWithCheck(pallet);
        }
        public TMPallet GetPallet(int palletId)
        {
            TMPallet pallet = null;
            for (int i = 0; i < Pallets.Count && pallet == null; i++)
            {
                if (Pallets[i].Id == palletId)
                    pallet = Pallets[i];
            }
            return pallet;
        }
        public bool AddResource(TMResource resource)
        {
            return this.Resources.AddWithCheck(resource);
        }
        public bool RemoveResource(TMResource resource)
        {
            return this.Resources.RemoveWithCheck(resource);
        }
        public bool RemoveResource(int resourceId)
        {
            var resource = GetResource(resourceId);
            return this.Resources.RemoveWithCheck(resource);
        }
        /// <summary>
        /// Removes the first resource whose Type equals the argument and returns it. When no
        /// resource has that type, it returns null and changes nothing. For example, types [2, 3,
        /// 2] with type 2 remove the first entry and keep the last.
        /// </summary>
        public TMResource RemoveUniqueResource(int type)
        {
            var resource = Resources.FirstOrDefault(res => res.Type == type);
            if (ObjectUtil.IsNotNull(resource))
                this.Resources.RemoveWithCheck(resource);

            return resource;
        }
        public TMResource GetResource(int resourceId)
        {
            TMResource resource = null;
            for (int i = 0; i < Resources.Count && resource == null; i++)
            {
                if (Resources[i].Id == resourceId)
                    resource = Resources[i];
            }
            return resource;
        }

    }
    public partial class TmExercise : IDisposable
    {
        /// <summary>
        /// The properties up to Options map to the root element. Scalars become attributes, and
        /// each list becomes a wrapper element with one child per item.
        /// </summary>
        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// The attribute name evalModeObjetives is the spelling in the XML. Renaming it would stop
        /// files written with this name from filling the flag.
        /// </summary>
        [XmlAttribute("evalModeObjetives")]
        public bool EvaluationModeObjetives { get; set; }
        [XmlAttribute("evalModePoints")]
        public bool EvaluationModePoints { get; set; }
        [XmlAttribute("evalModeEvaluation")]
        public bool EvaluationModeEvaluation { get; set; }

        /// <summary>
        /// Product, Country and Language are free strings, with no validation in this class.
        /// </summary>
        [XmlAttribute("product")]
        public string Product
        {
            get;set;
        }
        [XmlAttribute("country")]
        public string Country
        {
            get;set;
        }
        [XmlAttribute("language")]
        public string Language
        {
            get; set;
        }
        [XmlAttribute("totalLicensePoints")]
        public int TotalLicensePoints
        {
            get; set;
        }
        /// <summary>
        /// Written as &lt;spawnpoints&gt; holding one &lt;spawnpoint&gt; per item.
        /// </summary>
        [XmlArray("spawnpoints"), XmlArrayItem("spawnpoint")]
        public List<TMSpawnPoint> SpawnPoints { get; set; }

        [XmlArray("assets"), XmlArrayItem("asset")]
        public List<TMAsset> Assets { get; set; }

        [XmlArray("logSimAssets"), XmlArrayItem("logSimAsset")]
        public List<TMLogSimAsset> LogSimAssets { get; set; }

        [XmlArray("triggers"), XmlArrayItem("trigger")]
        public List<TMTrigger> Triggers { get; set; }

        [XmlArray("pallets"), XmlArrayItem("pallet")]
        public List<TMPallet> Pallets { get; set; }

        /// <summary>
        /// Both script lists use the item name script but sit under different wrappers, runtime and
        /// uservehicle.
        /// </summary>
        [XmlArray("runtime"), XmlArrayItem("script")]
        public List<TMScript> RuntimeScripts { get; set; }

        [XmlArray("uservehicle"), XmlArrayItem("script")]
        public List<TMScript> UserVehicleScripts { get; set; }

        /// <summary>
        /// Only alias and repetitions are written per goal, so goal Text is not restored after
        /// loading.
        /// </summary>
        [XmlArray("goals"), XmlArrayItem("goal")]
        public List<TMGoal> Goals { get; set; }

        [XmlArray("infractions"), XmlArrayItem("infraction")]
        public List<TMInfraction> Infractions { get; set; }

        [XmlArray("resources"), XmlArrayItem("resource")]
        public List<TMResource> Resources { get; set; }

        /// <summary>
        /// Has no XML attribute, so the serializer writes it under its property name Routes using
        /// that type's own public members.
        /// </summary>
        public TellaDor.Services.TrainingManager.Routes Routes { get; set; }

        [XmlArray("freeRoutes"), XmlArrayItem("freeRoute")]
        public List<RouteCreator.FreeRouteController> FreeRoutes { get; set; }

        [XmlArray("circuitLines"), XmlArrayItem("circuitLine")]
        public List<RouteCreator.CircuitLineController> CircuitLines { get; set; }

        /// <summary>
        /// Serialized as an Options element whose three flags become child elements. A file without
        /// this element keeps the defaults Init assigned.
        /// </summary>
        public Options Options { get; set; }

      
        /// <summary>
        /// Empties the listed collections and then sets many of them to null. Afterwards the
        /// SpawnPoint, Asset, Trigger and Resource helpers throw NullReferenceException until Init
        /// runs again, and a second Dispose throws for the same reason.
        /// </summary>
        public void Dispose ()
        {
            this.SpawnPoints.Clear();
            this.Assets.Clear();
            LogSimAssets.Clear();
            Triggers.Clear();
            RuntimeScripts.Clear();
            UserVehicleScripts.Clear();
            Resources.Clear();
            Routes.Clear();
            FreeRoutes.Clear();
            CircuitLines.Clear();

            this.SpawnPoints = null;
            this.Assets = null;
            Triggers = null;
            RuntimeScripts = null;
            UserVehicleScripts = null;
            Resources = null;
            Routes = null;
            FreeRoutes = null;
            CircuitLines = null;
        }

        public static void SaveFile(TmExercise db, string configFilePath)
        {
            // FileMode.Create truncates an existing file, so a shorter exercise leaves no stale
            // bytes. Serializer and IO exceptions reach the caller.
            System.IO.FileStream stream = new System.IO.FileStream(configFilePath, System.IO.FileMode.Create);
            XmlSerializer xs = new XmlSerializer(typeof(TmExercise));
            xs.Serialize(stream, db);
            stream.Flush();
            stream.Close();
        }

        public static string ToXml(TmExercise exercise)
        {
            // Serializes with the argument's runtime type, and StringWriter makes the declaration
            // name utf-16.
            var xmlserializer = new XmlSerializer(exercise.GetType());

            using (var stringWriter = new System.IO.StringWriter())
            {
                xmlserializer.Serialize(stringWriter, exercise);
                return stringWriter.ToString();
            }
        }
    }
}
