/*
 * Lists analysis code entry types numbered 0 to 4, each with a Description attribute holding a
 * display label that can differ from the name, as for DDL and YesNo.
 */
using System.ComponentModel;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure.Enums {
    public enum AnalysisCodeEntryTypes {
        [Description ( "Text" )]
        Text = 0,
        [Description ( "Date" )]
        Date = 1,
        [Description ( "Drop-Down List" )]
        DDL = 2,
        [Description ( "Numeric Value" )]
        Number = 3,
        [Description ( "Tick Box" )]
        YesNo = 4
    }
}
