/*
 * Read-side workstation record: id, group and type enums, members text, names and an optional user
 * id.
 */
namespace DTO.Read
{
    public class WorkStation
    {
        public int WorkStationId { get; set; }
        public WorkStationGroups WorkStationGroup { get; set; }
        public WorkStationType Type { get; set; }
        public string Members { get; set; }
        public string WorkStationName { get; set; }
        public string PCName { get; set; }
        /// <summary>
        /// Nullable, so a workstation may have no user.
        /// </summary>
        public int? UserId { get; set; }
    }
}
