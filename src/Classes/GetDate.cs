/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using Chogadia.Models;
using Chogadia.Classes;
using RestSharp;
using Newtonsoft.Json;
using Xamarin.Forms;
using Chogadia.Interfaces;

namespace Chogadia.Classes
{
    public class GetDate
    {
        public GetDate()
        {

        }
    }
}
