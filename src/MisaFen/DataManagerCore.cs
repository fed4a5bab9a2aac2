using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MisaFen
{
    public interface IDataManager
    {
        void Load();
    }

    /// <summary>
    /// Loads one blueprint (a JSON list of rows under StreamingAssets) into a database of TData by ID.
    /// Instance creates the manager on first use; the managers it depends on load first.
    /// </summary>
    public abstract class DataManagerCore<TManager, TData> : IDataManager
        where TManager : DataManagerCore<TManager, TData>, new()
        where TData : LoadableData
    {
        private static TManager s_Instance;

        private readonly List<IDataManager> mDependencies = new List<IDataManager>();
        private readonly Dictionary<string, TData> mDatabase = new Dictionary<string, TData>();
        private readonly List<TData> mDataList = new List<TData>();

        public static TManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new TManager();
                    s_Instance.Load();
                }
                return s_Instance;
            }
        }

        public bool IsLoaded { get; private set; }

        protected void AddDependency(IDataManager manager)
        {
            mDependencies.Add(manager);
        }

        public void Load()
        {
            if (IsLoaded)
            {
                return;
            }
            IsLoaded = true;
            foreach (IDataManager dependency in mDependencies)
            {
                dependency.Load();
            }
            string path = Path.Combine(Application.streamingAssetsPath, BuildFilePath());
            if (!File.Exists(path))
            {
                Debug.LogError("Blueprint not found: " + path);
                return;
            }
            ParseRows((List<object>)TFUtils.ParseJson(File.ReadAllText(path)));
        }

        protected abstract string BuildFilePath();

        protected abstract void ParseRows(List<object> jlist);

        protected void AddToDatabase(TData data, Dictionary<string, object> dict)
        {
            if (!mDatabase.ContainsKey(data.ID))
            {
                mDatabase.Add(data.ID, data);
            }
            mDataList.Add(data);
        }

        /// <summary>
        /// The row with this ID, or null. A missing ID is logged unless suppressWarning is set or the ID is empty.
        /// </summary>
        public TData GetData(string id, bool suppressWarning = false)
        {
            TData data;
            if (id != null && mDatabase.TryGetValue(id, out data))
            {
                return data;
            }
            if (!suppressWarning && !string.IsNullOrEmpty(id))
            {
                Debug.LogWarning(typeof(TManager).Name + ": no data for ID '" + id + "'");
            }
            return null;
        }

        public List<TData> GetDatabase()
        {
            return mDataList;
        }
    }

    /// <summary>
    /// A data manager whose rows each populate one TData.
    /// </summary>
    public abstract class DataManager<TManager, TData> : DataManagerCore<TManager, TData>
        where TManager : DataManager<TManager, TData>, new()
        where TData : LoadableData
    {
        protected override void ParseRows(List<object> jlist)
        {
            foreach (object o in jlist)
            {
                Dictionary<string, object> dict = (Dictionary<string, object>)o;
                TData data = (TData)System.Activator.CreateInstance(typeof(TData));
                data.Populate(dict);
                AddToDatabase(data, dict);
            }
        }
    }
}
