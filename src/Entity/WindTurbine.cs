/*
 * Keeps one turbine's wind, power, speed, maintenance and output state. It registers with the
 * manager in its constructor and unregisters in Destroy, so it takes part in updates from creation
 * until it is destroyed. HasWind and Generation change only through SetGeneration.
 * RefreshMaintenance consumes maintenance while Speed is above zero.
 */
using Mafi;
using Mafi.Core.Entities;
using Mafi.Core.Entities.Static.Layout;
using WindPower.Simulation;

namespace WindPower.Entity;

public class WindTurbine : LayoutEntityBase
{
    private readonly WindTurbineManager m_manager;

    /// <summary>
    /// The cast cannot fail, since the constructor accepts only a WindTurbineProto.
    /// </summary>
    public new WindTurbineProto Prototype => (WindTurbineProto)base.Prototype;
    public Fix32 WindDirection { get; set; }
    public Percent WindPower { get; set; }
    public Percent TargetPower { get; set; }
    public Percent StoredPower { get; set; }
    public Percent Speed { get; set; }
    public EntityMaintenance Maintenance { get; } = new();
    public bool HasWind { get; private set; }
    public Electricity Generation { get; private set; }

    public WindTurbine(WindTurbineProto prototype, Tile3i centerTile, WindTurbineManager manager)
        : base(prototype, centerTile)
    {
        m_manager = manager;
        manager.Register(this);
    }

    public void SetGeneration(bool hasWind, Electricity generation)
    {
        HasWind = hasWind;
        Generation = generation;
    }

    /// <summary>Maintenance is consumed only while the rotor turns.</summary>
    public void RefreshMaintenance() => Maintenance.IsConsuming = Speed > Percent.Zero;

    public override void Destroy() => m_manager.Unregister(this);
}
