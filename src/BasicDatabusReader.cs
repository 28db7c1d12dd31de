/*
 * Shows vehicle telemetry from the injected data bus in five UI Text fields and refreshes them
 * every frame. Nothing happens until the bus is injected and ready. The first ready frame also
 * asks the sibling BasicDataBusConfigurator to set up the canvas, and later frames ask again only
 * while it reports that it is unconfigured.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class BasicDatabusReader : MonoBehaviour
{
    [Inject] private IDataBusService databus;

    private DataBusObject data;

    private BasicDataBusConfigurator basicDatabusConfigurator;

    // Text Fields
    public Text velocity;
    public Text massLoaded;
    public Text gear;
    public Text lift;
    public Text tilt;

    private void Start()
    {
        basicDatabusConfigurator = GetComponent<BasicDataBusConfigurator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (databus != null)
        {
            if (databus.IsServiceReady)
            {
                // basicDatabusConfigurator is fetched in Start, which Unity runs before the first
                // Update, so it is already assigned here when the component exists.
                if (!basicDatabusConfigurator.isConfigured()) basicDatabusConfigurator.ConfigureCanvas();

                DataBusObject readerObject;

                // Each key is read on its own, and a failed read leaves that field's previous text
                // in place. Values are unboxed with (float), so the bus must hold a boxed float;
                // for example, 12.3456 shows as "Velocity 12.35 Km/h".
                if (databus.TryRead(DataBusKey.Velocity, out readerObject))
                {
                    var speedKmh = (float) readerObject.Value;
                    velocity.text = string.Format("Velocity {0:0.00} Km/h", speedKmh);
                }

                if (databus.TryRead(DataBusKey.MassLoaded, out readerObject))
                {
                    var massKg = (float) readerObject.Value;
                    massLoaded.text = string.Format("Mass Loaded {0:0.00} Kg", massKg);
                }

                // Gear must be a boxed int, the signed gear: below 0 is rear, 0 neutral, above 0
                // direct.
                if (databus.TryRead(DataBusKey.Gear, out readerObject))
                    switch ((int) readerObject.Value)
                    {
                        // The relational patterns cover every int, so exactly one label is
                        // written.
                        case < 0:
                            gear.text = string.Format("Gear Rear");
                            break;
                        case 0:
                            gear.text = string.Format("Gear Neutral");
                            break;
                        case > 0:
                            gear.text = string.Format("Gear Direct");
                            break;
                    }

                if (databus.TryRead(DataBusKey.Lift, out readerObject))
                {
                    var liftMeters = (float) readerObject.Value;
                    lift.text = string.Format("Lift {0:0.00} M", liftMeters);
                }

                if (databus.TryRead(DataBusKey.Tilt, out readerObject))
                {
                    var tiltDegrees = (float) readerObject.Value;
                    tilt.text = string.Format("Tilt {0:0.00} Deg", tiltDegrees);
                }
            }
        }
    }
}
