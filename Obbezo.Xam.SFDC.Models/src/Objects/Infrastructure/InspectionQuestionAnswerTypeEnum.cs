/*
 * Lists inspection answer types with explicit integer values; no member has the value 6, so the
 * numbering goes from 5 to 7.
 */
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public enum InspectionQuestionAnswerTypeEnum
    {
        FreeText = 0,
        Number = 1,
        DateTime = 2,
        TimePeriod = 3,
        Selection = 4,
        YesNo = 5,
        Photo = 7,
        File = 8
    }
}
