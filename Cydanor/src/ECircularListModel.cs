/*
 * Builds a fixed set of eight sample circulars with ids 1 to 8 when constructed. Each one is an
 * ECircularModel filled through its five-argument constructor.
 */
using System.Collections.Generic;

namespace Cydanor
{
    public class ECircularListModel : List<ECircularModel>
    {
        /// <summary>
        /// The sample entries are held in this field. The constructor adds nothing to the inherited
        /// list itself.
        /// </summary>
        public List<ECircularModel> CirculerList;

        public ECircularListModel()
        {
            // DateTime.Now is read separately for each entry, so the dates may differ slightly.
            // Subjects and descriptions repeat, but the ids stay unique.
            CirculerList = new List<ECircularModel>()
            {
                new ECircularModel(1, "Principal", "Half Yearly Exam Declare", System.DateTime.Now, "Description 1"),
                new ECircularModel(2, "Management", "Fees Payment Due", System.DateTime.Now, "Description 2"),
                new ECircularModel(3, "Principal", "Half Yearly Exam Declare", System.DateTime.Now, "Description 3"),
                new ECircularModel(4, "Management", "Holiday On Sunday", System.DateTime.Now, "Description 4"),
                new ECircularModel(5, "Principal", "Half Yearly Exam Declare", System.DateTime.Now, "Description 1"),
                new ECircularModel(6, "Management", "Fees Payment Due", System.DateTime.Now, "Description 2"),
                new ECircularModel(7, "Principal", "Half Yearly Exam Declare", System.DateTime.Now, "Description 3"),
                new ECircularModel(8, "Management", "Holiday On Sunday", System.DateTime.Now, "Description 4"),

            };
        }
    }
}
