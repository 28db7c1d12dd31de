/*
 * Shows the driver's current and maximum license points as text, and as a row of bars lit in
 * proportion to their ratio, reading the driver target service every frame. The descriptor is only
 * fetched in ShowComponent, so Update depends on ShowComponent having run first. A maximum of zero
 * deactivates the panel.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Description: Displays the driver license bar
    /// 
    /// Composition: Points text, bar
    /// </summary>
    public class HCOM_IG_DriverLicensePanel : AbstractHComponent
    {
        [Inject] private Services.IDriverTargetService _driverTargetService;

        private HDES_IG_DriverLicensePanel descriptor;

        public override void ShowComponent(object screenData)
        {
            descriptor = GetComponent<HDES_IG_DriverLicensePanel>();
            SetPoints();
            if (_driverTargetService.MaxPoints == 0) gameObject.SetActive(false);
            
        }
        void Update()
        {
            SetPoints();
            SetBars();
        }

        void SetPoints()
        {
            // Both numbers are padded to three digits, so 7 of 20 shows as "007/020".
            descriptor.licensePoints.text = string.Format("{0:000}/{1:000}",_driverTargetService.CurrentPoints, _driverTargetService.MaxPoints);
        }

        void SetBars()
        {
            float currentPoints = _driverTargetService.CurrentPoints;
            float maxPoints = _driverTargetService.MaxPoints;
            float pointsRatio = currentPoints / maxPoints;
            float ratioPerBar = (float)1 / descriptor.bars.Count;
            for (int i = 0; i < descriptor.bars.Count; i++)
            {
                // Bar i lights when the ratio is above i/Count. With 4 bars and 5 of 10 points
                // (ratio 0.5), bars 0 and 1 light, and bar 2 (threshold 0.5) stays off.
                descriptor.bars[i].SetActive(pointsRatio > (i * ratioPerBar));
            }
        }
    }
}
