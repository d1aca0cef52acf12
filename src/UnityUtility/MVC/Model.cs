/*
 * Abstract game model with file persistence: setting PersistantDataPath derives
 * ModelPersistedInFile, and the SaveDat and ReadDat getters each open a new FileStream on that
 * file, which the caller must dispose.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;

namespace Me.EldeLix.UnityUtility.MVC
{
    public abstract class Model
    {
        #region Base members

        public abstract IEnumerator Initialize();

        /// <summary>
        /// Each access opens a new stream, and FileMode.Create truncates an existing file to empty.
        /// </summary>
        public FileStream SaveDat
        {
            get
            {
                return new FileStream(ModelPersistedInFile,
                    FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            }
        }

        /// <summary>
        /// OpenOrCreate makes an empty file when none exists, so reading a first-run save yields
        /// zero bytes.
        /// </summary>
        public FileStream ReadDat 
        {
            get
            {
                return new FileStream(ModelPersistedInFile,
                    FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
            }
        }

        private string persistantDataPath;
        public string PersistantDataPath
        {
            get
            {
                return persistantDataPath;
            }
            set
            {
                persistantDataPath = value;
                // GetType() gives the runtime subclass, so for example a subclass PlayerModel with
                // path p saves to p, the separator, then PlayerModel.json.
                ModelPersistedInFile = persistantDataPath + Path.DirectorySeparatorChar + GetType().Name + extension;
            }
        }
        public string ModelPersistedInFile { get; private set; }
        #endregion

        #region Maintaining user highscore

        private const string extension = ".json";

        protected BinaryFormatter binaryFormatter = new BinaryFormatter();

        #endregion
    }
}
