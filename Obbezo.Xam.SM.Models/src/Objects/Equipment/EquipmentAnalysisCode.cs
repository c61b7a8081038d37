using Obbezo.Xam.SM.Models.Objects.Infrastructure;

namespace Obbezo.Xam.SM.Models.Objects.Equipment
{
    /// <summary>
    /// Describes an analysis code field of equipment.
    /// </summary>
    public class EquipmentAnalysisCodeMapping : AnalysisCodeMapping
    {
    }

    /// <summary>
    /// An analysis code of a piece of equipment.
    /// </summary>
    public class EquipmentAnalysisCode : AnalysisCode<EquipmentAnalysisCodeMapping>
    {
        public EquipmentAnalysisCode()
        {
        }

        public EquipmentAnalysisCode(int index, string value) : base(index, value)
        {
        }
    }
}
