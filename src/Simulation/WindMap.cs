using Mafi;
using Mafi.Core;

namespace WindPower.Simulation;

[GlobalDependency(RegistrationMode.AsSelf, false, false)]
public class WindMap
{
    private Fix32 m_windDirection;

    public Fix32 GetWindDirection() => m_windDirection;

    public void SetWindDirection(Fix32 windDirection) => m_windDirection = windDirection;

    /// <summary>Height (tile plus gondola) times blade width over 100 tiles; may exceed 100%.</summary>
    public Percent GetWindPower(Tile3i tile, int gondolaHeight, int bladeWidth) =>
        Percent.FromFloat((tile.Z + gondolaHeight) * bladeWidth / 100f);
}
