/*
 * Lists menu destinations with implicit values in declaration order, from Contact at 0 to SignOut
 * at 23.
 */
namespace Obbezo.Xam.SM.Models.Objects.Infrastructure {
  public enum MenuType {
    Contact,
    Equipment,
    Departure,
    Parts,
    Home,
    Arrival,
    Overview,
    Attachments,
    BookTime,
    GoToWorkApp,
    TrackingNotes,
    WorkLog,
    AppQuestions,
    AdHocBasicEntry,
    TrackTime,
    TravelFrom,
    About,

    /// <summary>
    /// Inserting a member anywhere above shifts the value of every later member, such as
    /// Appointments from 17.
    /// </summary>
    Appointments,
    Receive,
    Stock,
    Sync,
    StockTransfers,
    Options,
    SignOut
  }
}
