using Infra;
using Infra.Interfaces;
using LiteDB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace LiteDBDataAccess
{
    /// <summary>
    /// Local document database in one LiteDB file, "name.db" in the local database folder (a
    /// rooted name is used as the path). Public fields are stored along with the properties; a
    /// class without a parameterless constructor (AppStatistics) is read back without running one.
    /// </summary>
    public class LiteDBAPI : IDocumentDataBaseAPI
    {
        private readonly LiteDatabase _db;

        public LiteDBAPI(string name)
        {
            string path = Path.Combine(DirectoryHelper.LocalDataBasePath, name + ".db");
            DirectoryHelper.CreateDirectoryIfNotExists(Path.GetDirectoryName(path));
            _db = new LiteDatabase(path, new BsonMapper(CreateWithoutConstructor) { IncludeFields = true });
        }

        private static object CreateWithoutConstructor(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? FormatterServices.GetUninitializedObject(type) : null;
        }

        public List<T> LoadDocuments<T>(string collectionName)
        {
            return _db.GetCollection<T>(collectionName).FindAll().ToList();
        }

        public bool InsertDocument<T>(string collectionName, T document)
        {
            _db.GetCollection<T>(collectionName).Insert(document);
            return true;
        }

        public void InsertMany<T>(string collectionName, List<T> documents, bool bulk)
        {
            if (bulk)
                _db.GetCollection<T>(collectionName).InsertBulk(documents);
            else
                _db.GetCollection<T>(collectionName).Insert(documents);
        }

        public void UpsertDocument<T>(string collectionName, T document)
        {
            _db.GetCollection<T>(collectionName).Upsert(document);
        }

        public void DeleteRecord<T>(string collectionName, Guid id)
        {
            _db.GetCollection<T>(collectionName).Delete(id);
        }

        public void DeleteCollection(string collectionName)
        {
            _db.DropCollection(collectionName);
        }
    }
}
