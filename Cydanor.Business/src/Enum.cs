/*
 * Numbered choices used across the business layer: file kinds, device platforms, bus trip status
 * and direction, attendance report grouping and weekdays.
 */
namespace Cydanor.Business
{
    public enum FileType
    {
        Photo = 1,
        Video = 2,
        Audio = 3,
        Document = 4
    }

    public enum DeviceType
    {
        Android = 1,
        iOS = 2,
        WindowsPhone = 3,
        Windows = 4
    }

    public enum BusTripStatus
    {
        StartTrip = 1,
        EndTrip = 2
    }

    public enum BusTripType
    {
        PickUp = 1,
        Drop = 2,
        /// <summary>
        /// The buses of the mode already chosen, reloaded as the list reappears.
        /// </summary>
        Available = 3
    }

    public enum AttendanceReport
    {
        /// <summary>
        /// AttendanceReport starts at zero, while every other enum in this file starts at 1.
        /// </summary>
        ClassWise = 0,
        StudentWise = 1
    }

    public enum Days
    {
        /// <summary>
        /// Days runs from Sunday as 1 to Saturday as 7, so its values are one more than
        /// System.DayOfWeek, where Sunday is 0.
        /// </summary>
        Sunday = 1,
        Monday = 2,
        Tuesday = 3,
        Wednesday = 4,
        Thursday = 5,
        Friday = 6,
        Saturday = 7
    }
}
