/*
 * Visibility rule of one test on one platform, with an optional order, software and API version
 * bounds, and the allowed user types kept as JSON text in UserTypes. The constructor starts
 * AllowedUsersList empty and parses UserTypes into it only when that text is non-empty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Infra.Testing
{
    public class TestVisibilty
    {
        public int TestVisibiltyId { get; set; }
        public int TestId { get; set; }
        public int PlatformId { get; set; }
        public string UserTypes { get; set; }
        public int? OrderId { get; set; }
        public int? MinSwversion { get; set; }
        public int? MaxSwversion { get; set; }
        public int? MinApiversion { get; set; }
        public int? MaxApiversion { get; set; }
        public DateTime CreationDate { get; set; }
        public List<UserType> AllowedUsersList;
        private JsonSerializerSettings settings = new JsonSerializerSettings { Formatting = Formatting.None };
        
        public TestVisibilty()
        {
            AllowedUsersList = new List<UserType>();

            if (!string.IsNullOrEmpty(UserTypes))
                AllowedUsersList = JsonConvert.DeserializeObject<List<UserType>>(UserTypes, settings);
        }
    }
}
