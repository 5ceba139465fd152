/*
 * Carries the outcome of a data acquisition together with the TorretiaCallback it should be
 * reported to. The three constructors fill different subsets of the fields. The first sets the
 * file, the model and serial number, the start and end times and the visible-pixel count. The
 * second sets the same values but replaces the model and serial number with an snCollection
 * string. The third carries only the model, the serial number and the callback. The setters let a
 * holder add the fields a constructor left out.
 */
namespace com.mt.Torretia.common.nio.socket.model
{
    public class TorretiaDataAcquisitionResult
    {
        private string filename;
        private string model;
        private string serialNumber;
        /// <summary>
        /// Stored as an int, as given; no unit or range check is applied here, and the same holds
        /// for endTime.
        /// </summary>
        private int startTime;
        private int endTime;
        private int countOfVisiblePixels;
        /// <summary>
        /// Only the second constructor or setSnCollection sets this; otherwise it is null.
        /// </summary>
        private string snCollection;
        private TorretiaCallback callback;

        public virtual TorretiaCallback getCallback()
        {
            return callback;
        }

        public virtual string getFilename()
        {
            return filename;
        }

        public virtual string getModel()
        {
            return this.model;
        }

        public virtual string getSerialNumber()
        {
            return serialNumber;
        }

        public virtual int getStartTime()
        {
            return startTime;
        }

        public virtual int getEndTime()
        {
            return endTime;
        }

        public virtual int getCountOfVisiblePixels()
        {
            return countOfVisiblePixels;
        }

        public virtual string getSnCollection()
        {
            return snCollection;
        }

        public virtual void setFilename(string filename)
        {
            this.filename = filename;
        }

        public virtual void setModel(string model)
        {
            this.model = model;
        }

        public virtual void setSerialNumber(string serialNumber)
        {
            this.serialNumber = serialNumber;
        }

        public virtual void setStartTime(int startTime)
        {
            this.startTime = startTime;
        }

        public virtual void setEndTime(int endTime)
        {
            this.endTime = endTime;
        }

        public virtual void setCallback(TorretiaCallback callback)
        {
            this.callback = callback;
        }

        public virtual void setCountOfVisiblePixels(int countOfVisiblePixels)
        {
            this.countOfVisiblePixels = countOfVisiblePixels;
        }

        public virtual void setSnCollection(string snCollection)
        {
            this.snCollection = snCollection;
        }

        /// <summary>
        /// Leaves snCollection null.
        /// </summary>
        public TorretiaDataAcquisitionResult(string filename, string model, string serialNumber, int startTime, int endTime, int countOfVisiblePixels, TorretiaCallback callback)
        {
            this.filename = filename;
            this.model = model;
            this.serialNumber = serialNumber;
            this.startTime = startTime;
            this.endTime = endTime;
            this.callback = callback;
            this.countOfVisiblePixels = countOfVisiblePixels;
        }

        /// <summary>
        /// model and serialNumber are set to null explicitly; they would also be null if left
        /// unset.
        /// </summary>
        public TorretiaDataAcquisitionResult(string filename, int startTime, int endTime, int countOfVisiblePixels, string snCollection, TorretiaCallback callback)
        {
            this.filename = filename;
            this.model = null;
            this.serialNumber = null;
            this.startTime = startTime;
            this.endTime = endTime;
            this.callback = callback;
            this.snCollection = snCollection;
            this.countOfVisiblePixels = countOfVisiblePixels;
        }

        /// <summary>
        /// filename and snCollection stay null and both times and the pixel count stay 0, so
        /// readers must not treat 0 as a measured value.
        /// </summary>
        public TorretiaDataAcquisitionResult(string model, string serialNumber, TorretiaCallback callback)
        {
            this.model = model;
            this.serialNumber = serialNumber;
            this.callback = callback;
        }
    }
}
