/*
 * Data record for one person, filled from a proclaimer file's first line.
 */
namespace Area_Manager
{
    internal class Proclaimer
    {
        public string prename { get; set; }
        public string name { get; set; }
        public string e_mail { get; set; }
        public string rights { get; set; }
    }
}
