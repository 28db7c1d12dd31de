/*
 * Maps instructor button presses to environment-service calls for daytime, weather, road
 * modifiers, precipitation intensity and wind intensity. Init builds one cached lambda per fixed
 * value. The base class calls Tick each frame once the environment service reports ready, and Tick
 * tests every mapped action and runs the matching call. The cycle and step up/down actions need no
 * argument, so they are passed to CheckInputAndDo directly as service method groups.
 */
using TellaDor.Input.Actions;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using Zenject;
using TellaDor;

public class EnvironmentInput : BasicPIInputProxy
{
    [Inject]
    private IEnvironmentService environmentService;
    /// <summary>
    /// One cached delegate per fixed environment value; they stay null until Init runs, so Tick
    /// relies on Initialize having happened first.
    /// </summary>
    private System.Action fogAction;
    private System.Action aquaplaningAction;
    private System.Action oilAction;
    private System.Action asphaltAction;
    private System.Action duskAction;
    private System.Action dayAction;
    private System.Action dawnAction;
    private System.Action nightAction;
    private System.Action sunnyAction;
    private System.Action cloudyAction;
    private System.Action rainyAction;
    private System.Action icyAction;
    private System.Action hailAction;
    private System.Action snowAction;
    private System.Action lowIntensityAction;
    private System.Action moderateIntensityAction;
    private System.Action highIntensityAction;
    private System.Action icyAdherentAction;
    private System.Action lowIntensityWindAction;
    private System.Action moderateIntensityWindAction;
    private System.Action highIntensityWindAction;
    private System.Action noneIntensityWindAction;

    /// <summary>
    /// Daytime, weather and road modifiers all go through SetModifier overloads chosen by enum
    /// type, while precipitation and wind share the TIntensity enum but use SetIntensity and
    /// SetWindIntensity respectively.
    /// </summary>
    protected override void Init()
    {
        duskAction = () => environmentService.SetModifier(EnvironmentParams.TDaytime.DUSK);
        dayAction = () => environmentService.SetModifier(EnvironmentParams.TDaytime.DAY);
        dawnAction = () => environmentService.SetModifier(EnvironmentParams.TDaytime.DAWN);
        nightAction = () => environmentService.SetModifier(EnvironmentParams.TDaytime.NIGHT);

        sunnyAction = () => environmentService.SetModifier(EnvironmentParams.TWeather.SUNNY);
        cloudyAction = () => environmentService.SetModifier(EnvironmentParams.TWeather.CLOUDY);
        icyAction = () => environmentService.SetModifier(EnvironmentParams.TWeather.ICY);
        rainyAction = () => environmentService.SetModifier(EnvironmentParams.TWeather.RAINY);
        hailAction = () => environmentService.SetModifier(EnvironmentParams.TWeather.HAIL);
        snowAction = () => environmentService.SetModifier(EnvironmentParams.TWeather.SNOW);

        lowIntensityAction = () => environmentService.SetIntensity(EnvironmentParams.TIntensity.LOW);
        moderateIntensityAction = () => environmentService.SetIntensity(EnvironmentParams.TIntensity.MODERATE);
        highIntensityAction = () => environmentService.SetIntensity(EnvironmentParams.TIntensity.HIGH);

        fogAction = () => environmentService.SetModifier(EnvironmentParams.TModifier.FOG);
        aquaplaningAction = () => environmentService.SetModifier(EnvironmentParams.TModifier.AQUAPLANING);
        oilAction = () => environmentService.SetModifier(EnvironmentParams.TModifier.OIL);
        asphaltAction = () => environmentService.SetModifier(EnvironmentParams.TModifier.DEGRADEDASPHALT);
        icyAdherentAction = () => environmentService.SetModifier(EnvironmentParams.TModifier.ICYADHERENCE);

        //Wind
        lowIntensityWindAction = () => environmentService.SetWindIntensity(EnvironmentParams.TIntensity.LOW);
        moderateIntensityWindAction = () => environmentService.SetWindIntensity(EnvironmentParams.TIntensity.MODERATE);
        highIntensityWindAction = () => environmentService.SetWindIntensity(EnvironmentParams.TIntensity.HIGH);
        // NONE is used only for wind; precipitation has no NONE action here.
        noneIntensityWindAction = () => environmentService.SetWindIntensity(EnvironmentParams.TIntensity.NONE);
    }
    


    /// <summary>
    /// Gates the whole Tick: until the environment service is ready no input is read, and presses
    /// during that time are ignored.
    /// </summary>
    protected override bool IsReady()
    {
        return environmentService.IsServiceReady;
    }

    /// <summary>
    /// Every check runs each frame and none returns early, so if several mapped buttons go down on
    /// the same frame each matching call is made, in the order written here.
    /// </summary>
    protected override void Tick()
    {
        // TIME
        CheckInputAndDo((int)Action.CYCLEDAYTIME, environmentService.NextDaytime);
        // WEATHER
        CheckInputAndDo((int)Action.CYCLEWEATHER, environmentService.NextWeather);

        // MODIFIER
        CheckInputAndDo((int)Action.FOGMODIFIER, fogAction);
        CheckInputAndDo((int)Action.AQUAPLANINGMODIFIER, aquaplaningAction);
        CheckInputAndDo((int)Action.OILMODIFIER, oilAction);
        CheckInputAndDo((int)Action.DEGRADEDASPHALTMODIFIER, asphaltAction);
        CheckInputAndDo((int)Action.ICYADHERENCEMODIFIER, icyAdherentAction);

        // DAYTIME
        CheckInputAndDo((int)Action.DUSK, duskAction);
        CheckInputAndDo((int)Action.DAY, dayAction);
        CheckInputAndDo((int)Action.DAWN, dawnAction);
        CheckInputAndDo((int)Action.NIGHT, nightAction);


        // WEATHER
        CheckInputAndDo((int)Action.SUNNY, sunnyAction);
        CheckInputAndDo((int)Action.CLOUDY, cloudyAction);
        CheckInputAndDo((int)Action.RAINY, rainyAction);
        // ICY here is a weather value, separate from the ICYADHERENCE road modifier above.
        CheckInputAndDo((int)Action.ICY, icyAction);
        CheckInputAndDo((int)Action.HAIL, hailAction);
        CheckInputAndDo((int)Action.SNOW, snowAction);

        // These set precipitation intensity to a fixed level, unlike the Up/Down calls below,
        // which take no level.
        CheckInputAndDo((int)Action.LOW, lowIntensityAction);
        CheckInputAndDo((int)Action.MODERATE, moderateIntensityAction);
        CheckInputAndDo((int)Action.HIGH, highIntensityAction);

        // INTENSITY TYPE
        CheckInputAndDo((int)Action.RAINWEATHERUPINTENSITY, environmentService.UpIntensity);
        CheckInputAndDo((int)Action.RAINWEATHERDOWNINTENSITY, environmentService.DownIntensity);

        //WIND
        CheckInputAndDo((int)Action.HIGHINTENSITYWIND, highIntensityWindAction);
        CheckInputAndDo((int)Action.MODERATEINTENSITYWIND, moderateIntensityWindAction);
        CheckInputAndDo((int)Action.LOWINTENSITYWIND, lowIntensityWindAction);
        CheckInputAndDo((int)Action.NONEINTENSITYWIND, noneIntensityWindAction);

        // Passing a method group such as environmentService.UpWindIntensity builds a new delegate
        // on each call, whereas the lambdas cached in Init are reused.
        CheckInputAndDo((int)Action.WINDUPINTENSITY, environmentService.UpWindIntensity);
        CheckInputAndDo((int)Action.WINDDOWNINTENSITY, environmentService.DownWindIntensity);
    } 
}
