/*
 * Holds four settable values: name, adress, area_and_number and a last_visit DateTime.
 */
using System;

namespace Area_Manager
{
    class not_visit_people
    {
        public string name { get; set; }
        public string adress { get; set; }
        public string area_and_number { get; set; }
        public DateTime last_visit { get; set; }
    }
}
