using SQLite;

namespace Obbezo.Xam.SM.Models.Objects
{
    /// <summary>
    /// A team the work log can pass the case on to.
    /// </summary>
    public class ObbezoTeam
    {
        [PrimaryKey]
        public long TeamId { get; set; }

        public string TeamName { get; set; }
    }
}
