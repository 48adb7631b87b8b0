/*
 * Declares three empty classes with no members for achievements, leaderboards and products.
 */
using Newtonsoft.Json;

namespace VELMENEX.DataManager
{
    public class Achievement
    {

    }

    public class Leaderboard
    {
        
    }

    public class Product
    {
        
    }
}
