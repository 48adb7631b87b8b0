/*
 * Base leaderboard record with a name; Game.Leaderboard.Data derives from it and adds an id.
 */
namespace VELMENEX.DevKit.DataBase.Leaderboard
{
    public class Data
    {
        public string name;
    }
}
