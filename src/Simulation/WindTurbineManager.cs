/*
 * Keeps a list of registered wind turbines and, on every simulation update, may shift the wind
 * direction held in WindMap, then refreshes one eighth of the turbines. Each refreshed turbine
 * reads the wind power at its own height, derives a target power from its enabled and maintenance
 * state, and moves its stored power toward that target by a bounded step. Generation is then set
 * from stored power, capped at the prototype's rated output.
 */
using Mafi;
using Mafi.Collections;
using Mafi.Core;
using Mafi.Core.Entities;
using Mafi.Core.Simulation;
using WindPower.Entity;

namespace WindPower.Simulation;

/// <summary>
/// A simulation controller class that updates the wind farms.
/// </summary>
[GlobalDependency(RegistrationMode.AsSelf, false, false)]
public class WindTurbineManager
{
    /// <summary>
    /// The amount of game updates to wait until updating all wind turbines.
    /// This does not include wind direction updates, which are handled separately.
    /// </summary>
    private const int SLICES = 8;

    /// <summary>
    /// The ratio of changes in power the wind turbines have to the change in wind speed.
    /// </summary>
    private const float POWER_UNIT_PER_UPDATE = 0.5f;

    private readonly WindMap m_windMap;
    /// <summary>
    /// A turbine's index in this list decides which slice it falls in.
    /// </summary>
    private readonly Lyst<WindTurbine> m_turbines = new Lyst<WindTurbine>();
    /// <summary>
    /// Counts updates; only its remainder by SLICES is used, to pick the slice.
    /// </summary>
    private int m_tickIndex;
    private readonly System.Random m_random = new System.Random();
    /// <summary>
    /// Starts at zero, so the first update changes the wind direction at once.
    /// </summary>
    private int m_windChangeCountdown;

    public WindTurbineManager(ISimLoopEvents simLoopEvents, WindMap windMap)
    {
        m_windMap = windMap;
        simLoopEvents.Update.AddNonSaveable(this, simUpdate);
    }

    public void Register(WindTurbine turbine)
    {
        // Guards against duplicates, which would make a turbine update twice per cycle.
        if (!m_turbines.Contains(turbine)) m_turbines.Add(turbine);
    }

    public void Unregister(WindTurbine turbine) => m_turbines.Remove(turbine);

    private void simUpdate()
    {
        updateWindDirection();
        var windDirection = m_windMap.GetWindDirection();
        // With 20 turbines and m_tickIndex 3, turbines 3, 11 and 19 update, so each turbine is
        // refreshed once every SLICES updates.
        var roll = m_tickIndex % SLICES;
        m_tickIndex++;
        for (var i = roll; i < m_turbines.Count; i += SLICES)
            updateTurbine(m_turbines[i], windDirection);
    }

    /// <summary>
    /// Updates the wind direction, trying to keep it inside the realistic value band.
    /// </summary>
    private void updateWindDirection()
    {
        if (--m_windChangeCountdown > 0)
            return;
        // The next change comes 10 to 50 updates later, since Next excludes its upper bound.
        m_windChangeCountdown = m_random.Next(10, 51);
        // Shift in degrees, uniform between -10 and +10.
        var change = (float)(m_random.NextDouble() * 20 - 10);
        var newWindDirection = m_windMap.GetWindDirection() + change.ToFix32();
        // Wraps into the 0 to 360 range; for example 355 plus 8 gives 363, which becomes 3.
        if (newWindDirection < 0)
            newWindDirection += Fix32.FromInt(360);
        else if (newWindDirection > 360)
            newWindDirection -= Fix32.FromInt(360);
        m_windMap.SetWindDirection(newWindDirection);
    }

    private void updateTurbine(WindTurbine turbine, Fix32 windDirection)
    {
        var proto = turbine.Prototype;
        turbine.WindDirection = windDirection;
        // Samples wind at the center tile raised to the turbine's height, using the prototype's
        // gondola height and blade width.
        var windPower = m_windMap.GetWindPower(turbine.CenterTile.SetZ(turbine.Position3f.Tile3i.Z),
            proto.GondolaHeight, proto.BladeWidth); // the wind's power at the moment
        turbine.WindPower = windPower;

        Percent targetPower;
        // A disabled or unworkable turbine aims for zero, and one that should slow down is held to
        // at most half power.
        if (!turbine.IsEnabled || !turbine.Maintenance.CanWork())
            targetPower = Percent.Zero;
        else if (turbine.Maintenance.ShouldSlowDown())
            targetPower = windPower.Clamp(Percent.Zero, Percent.Fifty);
        else
            targetPower = windPower.Clamp0To100();
        turbine.TargetPower = targetPower;

        bool hasWind;
        // Stopped with a zero target, the turbine gets zero speed and reports no wind.
        if (targetPower == Percent.Zero && turbine.StoredPower == Percent.Zero)
        {
            turbine.Speed = Percent.Zero;
            hasWind = false;
        }
        else if (targetPower > turbine.StoredPower)
        {
            // Zero wind is treated as 1, so the step below is never zero and never divides by
            // zero.
            var wind = windPower == Percent.Zero ? 1f : windPower.ToFloat();
            // The spin-up step grows with wind; with braking 100, generated 400 and wind 0.5 it is
            // 100 × 0.5 / 400 × 0.5 = 0.0625. Clamping to the target keeps the ramp from
            // overshooting.
            var powerChanged = proto.BrakingPower.Value * wind / proto.GeneratedPower.Value *
                POWER_UNIT_PER_UPDATE;
            var newPower = (turbine.StoredPower + Percent.FromFloat(powerChanged))
                .Clamp(turbine.StoredPower, targetPower);
            turbine.Speed = newPower.Max(Percent.Zero);
            turbine.StoredPower = newPower.Clamp0To100();
            hasWind = turbine.StoredPower > Percent.Zero;
        }
        else if (targetPower < turbine.StoredPower)
        {
            var wind = windPower == Percent.Zero ? 1f : windPower.ToFloat();
            // The spin-down step shrinks as wind grows; with the same numbers it is 100 / 0.5 /
            // 400 × 0.5 = 0.25, clamped so it never drops below the target.
            var powerChanged = proto.BrakingPower.Value / wind / proto.GeneratedPower.Value *
                POWER_UNIT_PER_UPDATE;
            var newPower = (turbine.StoredPower - Percent.FromFloat(powerChanged))
                .Clamp(targetPower, turbine.StoredPower);
            turbine.Speed = newPower.Max(Percent.Zero);
            turbine.StoredPower = newPower.Clamp0To100();
            hasWind = turbine.StoredPower > Percent.Zero;
        }
        else
            hasWind = true;

        // Rated power scaled by the stored-power fraction, truncated to an int and capped at rated
        // power; 400 at 0.625 gives 250.
        var generation = Electricity.FromKw((int)(proto.GeneratedPower.Value * turbine.StoredPower.ToFloat()))
            .Clamp(Electricity.Zero, proto.GeneratedPower);
        turbine.SetGeneration(hasWind, generation);
        turbine.RefreshMaintenance();
    }
}
