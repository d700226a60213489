/*
 * Plain item holding an id, a title, icon text and a Type in TargetType.
 */
using System;

namespace Chogadia.Models
{
    public class MasterPageItem
    {
        public int id { get; set; }

        public string Title { get; set; }

        public string Icon { get; set; }

        public Type TargetType { get; set; }
    }
}
