/*
 * Contract for a platform database service: opening or creating the SQLite connection, reading and
 * writing per-name alarm flags as checkalarm records, looking up directions, checking or deleting
 * user data, and fetching a country name by id.
 */
using System.Collections.Generic;
using SQLite;
using Chogadia.Models;
using System.Runtime.CompilerServices;
using static Chogadia.Models.GetData;

namespace Chogadia.Interfaces
{
    public interface ISQLite
    {
        SQLiteConnection GetConnectionWithCreateDatabase();

        List<GetData.checkalarm> checkchogadiaalarm(string chogadia);
        void setchogadiaalarm(string value, bool ischecked);

        List<Models.GetDirection> FindDirection(string str);

        List<GetDirection> GetDirectionById(int Id);

        int SaveDelete();
        bool IsUserexist();
        int Deletedata();
        string GetCountryName(int id);

        List<GetData.checkalarm> GetAllchecked();
        
        void CloseAppWithToast();
    }
}
