/*
 * Achievement record holding only a name; Game.Achievement defines its own Data with id and name
 * instead of deriving from this one.
 */
namespace VELMENEX.DevKit.DataBase.Achievement
{
    public class Data
    {
        public string name;
    }
}
