/*
 * Base product record with a name, a price and the restore and subs flags; Game.IAP.Data derives
 * from it and adds an id.
 */
namespace VELMENEX.DevKit.DataBase.Product
{
    public class Data
    {
        public string name;
        public float price;
        public bool restore;
        public bool subs;
    }
}
