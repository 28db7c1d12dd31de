using System.Linq;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.WorkFlow;
using UnityEngine;
using Zenject;

/// <summary>
/// The launcher's part of the start: it chooses the exercise template that the setting
/// Configuration_Exercise names (the product's first template without it), hands it to the
/// context with its parameters and infractions before the scene installers run, and sets the
/// flow status around the scene load.
/// </summary>
public static class StartExercise
{
    public const string ExerciseSetting = "Configuration_Exercise";

    /// <summary>
    /// The error code, in the group of exercise start errors, of a template that the
    /// configuration does not hold.
    /// </summary>
    public const int TemplateNotFoundCode = 2;

    public static void Choose(SceneContext sceneContext)
    {
        var project = ProjectContext.Instance.Container;
        var context = project.Resolve<IContextService>();
        var workflow = project.Resolve<IWorkflowService>();
        // A launcher (or a test) that already chose the exercise keeps it.
        if (context.CurrentExerciseConfiguration == null)
        {
            var template = Template(project.Resolve<IConfiguration>(), project.Resolve<IErrorHandler>());
            context.CurrentExerciseConfiguration = new ExerciseConfiguration(template) { Id = template.Id, Title = template.Title, Description = template.Description };
            context.ExerciseInfractions = template.TrainingManagerExercise?.Infractions
                .Select(i => new InfractionData { ID = i.Id, Points = i.Points.ToString() }).ToArray();
            context.ValidateParameters(template.Parameters.ToDictionary(p => p.key, p => p.value));
            Debug.Log("Exercise [" + template.Id + "] chosen, parameters: " + string.Join(", ", template.Parameters.Select(p => p.key + "=" + p.value)));
        }
        SetFlowStatus(workflow, WorkflowStatus.LoadSimulation);
        sceneContext.PostResolve += () =>
        {
            var orchestrator = sceneContext.Container.Resolve<IOrchestrator>();
            orchestrator.OnLoadComplete += () =>
            {
                SetFlowStatus(workflow, WorkflowStatus.Simulation);
                LogLicencePoints(sceneContext.Container, context.CurrentExerciseConfiguration);
            };
        };
    }

    /// <summary>
    /// The template the setting names; an id the configuration does not hold is reported through
    /// the error handler and the product's first template runs instead. A product without
    /// templates runs an exercise with no parameters.
    /// </summary>
    private static IExerciseTemplate Template(IConfiguration configuration, IErrorHandler errorHandler)
    {
        var id = configuration.GetValue(ExerciseSetting);
        if (id != null && configuration.ExerciseTemplatesDB.TryGetValue(id, out ExerciseTemplate chosen))
            return chosen;
        if (id != null)
        {
            var reason = "Exercise template [" + id + "] not found";
            Debug.LogError(reason);
            errorHandler.RaiseError(JALTALORExceptionType.EXERCISE_INIT_ERROR, TemplateNotFoundCode, reason);
        }
        return configuration.ProductExercises.Count > 0
            ? configuration.ExerciseTemplatesDB[configuration.ProductExercises[0]]
            : new ExerciseTemplate();
    }

    private static void SetFlowStatus(IWorkflowService workflow, WorkflowStatus status)
    {
        workflow.SetFlowStatus(status);
        Debug.Log("Flow status [" + status + "]");
    }

    /// <summary>
    /// An exercise with licence points shows what each fault leaves of them, as the driver's
    /// licence panel would.
    /// </summary>
    private static void LogLicencePoints(DiContainer container, IExerciseConfiguration exercise)
    {
        var targets = container.TryResolve<IDriverTargetService>();
        var infractions = container.TryResolve<IInfractionService>();
        if (targets == null || infractions == null || (exercise?.TrainingManagerExercise?.TotalLicensePoints ?? 0) == 0) return;
        Debug.Log("Licence points " + targets.CurrentPoints + "/" + targets.MaxPoints);
        infractions.SubscribeAnyInfraction(_ => Debug.Log("Licence points " + targets.CurrentPoints + "/" + targets.MaxPoints));
    }
}
