#pragma warning disable 1591
namespace com.mt.Torretia.common.data.acquisition.service
{

#if !IKVM_BOOTING_STUB

	public class DataAcquisitionReaderService : global::java.lang.Object
	{

		private const int HDF5_READ_BLOCK_SIZE = 1;

		private readonly global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger LOG;

		public DataAcquisitionReaderService(global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger logger)
		{
			this.LOG = logger;
		}

		public DataAcquisitionReaderService()
		{
			this.LOG = new com.mt.Torretia.common.data.acquisition.service.DataAcquisitionReaderService.WrappedLogger();
		}

		public virtual global::org.json.JSONObject getFullData(string filename, int startTime, int endTime, int countOfVisiblePixels, string snCollection, global::ch.systemsx.cisd.hdf5.IHDF5Reader reader)
		{
			global::org.json.JSONObject jSONObject = new global::org.json.JSONObject();
			bool flag = false;
			if (reader == null)
			{
				reader = createReader(filename);
				flag = true;
				if (reader == null)
				{
					((global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger)this.LOG).debug("DataAcquisitionReaderService->getFileInfo: hdf5 reader is null");
					return jSONObject;
				}
			}
			global::java.util.Iterator iE_getProject = reader.@object().getAllGroupMembers("/").iterator();
			while (iE_getProject.hasNext())
			{
				string groupName = (string)iE_getProject.next();
				if (!"/info".Equals("/" + groupName) && !"__DATA_TYPES__".Equals(groupName) && !"/program".Equals("/" + groupName))
				{
					global::java.util.List serialNumbers = reader.@object().getAllGroupMembers("/" + groupName);
					global::com.mt.Torretia.common.model.instrument.BaseInstrument instrument = global::com.mt.Torretia.common.model.InstrumentFactory.createInstrument(groupName, null);
					global::java.util.Iterator iE_getSn = serialNumbers.iterator();
					while (iE_getSn.hasNext())
					{
						string sn = (string)iE_getSn.next();
						instrument.setSerialNumber(sn);
						if ("".Equals(snCollection) || snCollection.IndexOf(sn, global::System.StringComparison.Ordinal) >= 0)
						{
							long[][] data = getData(reader, instrument, startTime, endTime, countOfVisiblePixels);
							global::org.json.JSONArray jsonArrPlot = null == data ? new global::org.json.JSONArray() : new global::org.json.JSONArray((object)data);
							jSONObject.put(sn, (object)jsonArrPlot);
						}
					}
				}
			}
			if (flag)
			{
				closeReader(reader);
			}
			return jSONObject;
		}

		private long[][] getData(global::ch.systemsx.cisd.hdf5.IHDF5Reader hdf5Reader, global::com.mt.Torretia.common.model.instrument.BaseInstrument instrument, int startTime, int endTime, int countOfVisiblePixels)
		{
			float dataRate = hdf5Reader.float32().getAttr(instrument.getHDF5DatasetName(), "datarate");
			return getData(hdf5Reader, instrument, startTime, endTime, countOfVisiblePixels, dataRate);
		}

		private global::ch.systemsx.cisd.hdf5.IHDF5Reader createReader(string filename)
		{
			if (!((string)filename).EndsWith(".h5"))
			{
				filename = new global::java.lang.StringBuilder().append(filename).append(".h5").toString();
			}
			return global::ch.systemsx.cisd.hdf5.HDF5Factory.openForReading(filename);
		}

		private void closeReader(global::ch.systemsx.cisd.hdf5.IHDF5Reader reader)
		{
			if (null != reader)
			{
				((global::ch.systemsx.cisd.hdf5.IHDF5SimpleReader)reader).close();
				reader = null;
			}
		}

		private long[][] getData(global::ch.systemsx.cisd.hdf5.IHDF5Reader hdf5Reader, global::com.mt.Torretia.common.model.instrument.BaseInstrument instrument, int startTime, int endTime, int countOfVisiblePixels, float dataRate)
		{
			global::java.util.Date startTm = new global::java.util.Date();
			long[][] matrix = instrument.IsValve() && 1 != countOfVisiblePixels ?
				this.getData_Valve(hdf5Reader, instrument, startTime, endTime, countOfVisiblePixels, dataRate) :
				this.getData_NewNew(hdf5Reader, instrument, startTime, endTime, countOfVisiblePixels, dataRate);
			global::java.util.Date endTm = new global::java.util.Date();
			long tmDelta = endTm.getTime() - startTm.getTime();
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append("getData for ").append(instrument.getInstrumentModel()).append(" took ").append(tmDelta).append("ms").toString());
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append("startTime: ").append(startTime).append(", ").append("endTime: ").append(endTime).append(", ").append("countOfVisiblePixels: ").append(countOfVisiblePixels).toString());
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append("result.length: ").append(matrix.Length).toString());
			global::java.lang.System.@out.println("-----------------");
			return matrix;
		}

		private long[][] getData_Old(global::ch.systemsx.cisd.hdf5.IHDF5Reader hdf5Reader, global::com.mt.Torretia.common.model.instrument.BaseInstrument instrument, int startTime, int endTime, int countOfVisiblePixels, int dataRate)
		{
			global::java.util.Date startTm = new global::java.util.Date();
			global::System.Collections.Generic.List<long[]> data = new global::System.Collections.Generic.List<long[]>();
			if (0 < dataRate)
			{
				int deltaTime = (endTime - startTime) * dataRate;
				int blockSize = deltaTime / countOfVisiblePixels;
				if (1 > blockSize)
				{
					blockSize = 1;
				}
				int startOffset = (1 * dataRate + 1 > blockSize) ? 1 : 1 + (blockSize - 1) / dataRate;
				int blockCount = (endTime - startTime) / startOffset;
				int readLength = startOffset * dataRate + 1;
				global::ch.systemsx.cisd.hdf5.HDF5DataSetInformation info = ((global::ch.systemsx.cisd.hdf5.IHDF5SimpleReader)hdf5Reader).getDataSetInformation(instrument.getHDF5DatasetName());
				for (int b = 0; b < blockCount; ++b)
				{
					long startIndex = startTime * dataRate + b * readLength;
					if (startIndex >= info.getDimensions()[0])
					{
						break;
					}

					long[][] matrix = hdf5Reader.int64().readMDArrayBlockWithOffset(
						instrument.getHDF5DatasetName(),
						new int[] { readLength, instrument.getDataAcquisitionResponseLength() },
						new long[] { startIndex, 0 }).toMatrix();

					for (int index = 0; index < matrix.Length; index += blockSize)
					{
						if (1 != blockSize && 0 == index % (2 * blockSize))
						{
							if (0 == index)
							{
								continue;
							}
							long[][] minMaxBlock = (long[][])global::java.util.Arrays.copyOfRange(matrix, index - 2 * blockSize, index);
							int channel = 1;
							minMaxBlock = this.sortMinMaxBlock(minMaxBlock, channel);
							long[] min = minMaxBlock[0];
							long[] max = minMaxBlock[minMaxBlock.Length - 1];
							if (min[0] < max[0])
							{
								if (0 != min[0] && 0 != min[channel])
								{
									data.Add(min);
								}
								if (0 != max[0] && 0 != max[channel])
								{
									data.Add(max);
								}
							}
							else
							{
								if (0 != max[0] && 0 != max[channel])
								{
									data.Add(max);
								}
								if (0 != min[0] && 0 != min[channel])
								{
									data.Add(min);
								}
							}
							continue;
						}
						if (2 * blockSize > matrix.Length)
						{
							data.Add(this.sortMinMaxBlock(matrix, 1)[0]);
						}
						else if (1 == blockSize)
						{
							data.Add(matrix[index]);
						}
					}
				}
			}

			int count = (endTime - startTime) * dataRate + 1;
			if (data.Count < count || count < 1) count = data.Count;
			long[][] result = new long[count][];
			for (int i = 0; i < count; i++)
			{
				long[] row = data[i];
				if (1000 * endTime >= row[0])
				{
					result[i] = row;
					if (i > 0 && 0 == row[0])
					{
						break;
					}
				}
			}

			global::java.util.Date endTm = new global::java.util.Date();
			long tmDelta = endTm.getTime() - startTm.getTime();
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append("getData: ").append(instrument.getInstrumentModel()).append(":").append(tmDelta).toString());
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append("startTime: ").append(startTime).append(", ").append("endTime: ").append(endTime).append(", ").append("countOfVisiblePixels: ").append(countOfVisiblePixels).toString());
			global::java.lang.System.@out.println(new global::java.lang.StringBuilder().append("result.length: ").append(result.Length).toString());
			global::java.lang.System.@out.println("-----------------");
			return result;
		}

		private long[][] getData_Valve(global::ch.systemsx.cisd.hdf5.IHDF5Reader hdf5Reader, global::com.mt.Torretia.common.model.instrument.BaseInstrument instrument, int startTime, int endTime, int countOfVisiblePixels, float dataRate)
		{
			long[][] dataset = hdf5Reader.int64().readMatrix(instrument.getHDF5DatasetName());
			if (dataset.Length == 0) return dataset;

			global::System.Collections.Generic.List<object> result = new global::System.Collections.Generic.List<object>();
			result.Add(dataset[0]);
			for (int i = 1; i < dataset.Length; ++i)
			{
				if (((long[])result[result.Count - 1])[1] != dataset[i][1])
				{
					result.Add(dataset[i]);
				}
			}

			long[][] matrix = new long[result.Count][];
			for (int i = 0; i < result.Count; i++)
			{
				matrix[i] = (long[])result[i];
			}
			return matrix;
		}

		private long[][] getData_NewNew(global::ch.systemsx.cisd.hdf5.IHDF5Reader hdf5Reader, global::com.mt.Torretia.common.model.instrument.BaseInstrument instrument, int startTime, int endTime, int countOfVisiblePixels, float dataRate)
		{
			int maxResponses = global::java.lang.Math.round((float)((endTime - startTime) * dataRate)) + 1;
			if (endTime == 0) //Read all the data
			{
				return trimZeroValues(hdf5Reader.int64().readMatrix(instrument.getHDF5DatasetName()));
			}

			long startOffset = global::java.lang.Math.round((float)(startTime * dataRate));

			global::ch.systemsx.cisd.hdf5.HDF5DataSetInformation info = ((global::ch.systemsx.cisd.hdf5.IHDF5SimpleReader)hdf5Reader).getDataSetInformation(instrument.getHDF5DatasetName());
			if (0 >= info.getDimensions()[0])
			{
				return new long[0][];
			}
			if (startOffset >= info.getDimensions()[0])
			{
				startOffset = info.getDimensions()[0] - maxResponses;
			}

			global::ch.systemsx.cisd.@base.mdarray.MDLongArray tmp = hdf5Reader.int64().readMDArrayBlockWithOffset(
				instrument.getHDF5DatasetName(),
				new int[] { maxResponses, instrument.getDataAcquisitionResponseLength() },
				new long[] { startOffset, 0 });
			long[][] allResponses = tmp.toMatrix();
			if (allResponses[0][0] / 1000 > startTime + 2)
			{
				maxResponses = global::java.lang.Math.round((float)(endTime * dataRate)) + 1;
				startOffset = 0;
				tmp = hdf5Reader.int64().readMDArrayBlockWithOffset(
					instrument.getHDF5DatasetName(),
					new int[] { maxResponses, instrument.getDataAcquisitionResponseLength() },
					new long[] { startOffset, 0 });
				allResponses = tmp.toMatrix();
			}
			int responseLength = allResponses.Length;
			if (responseLength < countOfVisiblePixels)
			{
				return trimZeroValues(allResponses);
			}
			int blockSize = allResponses[0].Length;
			long[][] result = new long[(countOfVisiblePixels + 1)][];
			for (int i = 0; i < (countOfVisiblePixels + 1); i++)
			{
				result[i] = new long[blockSize];
			}
			int startIndex = 0;
			int columnIndex = 0;
			double localMax = global::System.Convert.ToDouble(((double)maxResponses / (double)countOfVisiblePixels) * 2.0);
			if (localMax < 1) localMax = 1;
			double sectionSearchMax = localMax;
			int cutOffSize = (int)sectionSearchMax;
			int resultSize = allResponses[0].Length;
			do
			{
				long[][] minMaxBlock = getMinMaxFromArray(allResponses, startIndex, cutOffSize, resultSize);
				result[columnIndex++] = minMaxBlock[0];
				result[columnIndex++] = minMaxBlock[1];
				startIndex += cutOffSize;
				cutOffSize = (int)((columnIndex / 2 + 1) * sectionSearchMax - startIndex);
				if (columnIndex >= countOfVisiblePixels)
				{
					break;
				}
			} while (startIndex < allResponses.Length);
			return trimZeroValues(result);
		}

		private long[][] getData_New(global::ch.systemsx.cisd.hdf5.IHDF5Reader hdf5Reader, global::com.mt.Torretia.common.model.instrument.BaseInstrument instrument, int startTime, int endTime, int countOfVisiblePixels, int dataRate)
		{
			global::System.Collections.Generic.List<long[]> returnVector = new global::System.Collections.Generic.List<long[]>();
			int deltaTime = (endTime - startTime) * dataRate;
			if (endTime == 0 || deltaTime < countOfVisiblePixels) //Read all the data
			{
				return hdf5Reader.int64().readMatrix(instrument.getHDF5DatasetName());
			}
			if (0 < dataRate)
			{
				int maxPixels = countOfVisiblePixels;
				int blockSize = deltaTime / maxPixels;
				if (1 > blockSize)
				{
					blockSize = 1;
				}
				global::ch.systemsx.cisd.hdf5.HDF5DataSetInformation info = ((global::ch.systemsx.cisd.hdf5.IHDF5SimpleReader)hdf5Reader).getDataSetInformation(instrument.getHDF5DatasetName());
				for (int b = 0; b < maxPixels; ++b)
				{
					long startOffset = startTime * dataRate + b * (blockSize + 1);
					if (startOffset >= info.getDimensions()[0])
					{
						break;
					}

					long[][] allResponses = hdf5Reader.int64().readMDArrayBlockWithOffset(
						instrument.getHDF5DatasetName(),
						new int[] { blockSize, instrument.getDataAcquisitionResponseLength() },
						new long[] { startOffset, 0 }).toMatrix();

					returnVector.Add(getMaxFromBlock(allResponses));
				}
			}

			int count = (endTime - startTime) * dataRate + 1;
			if (returnVector.Count < count || count < 1) count = returnVector.Count;
			long[][] result = new long[count][];
			for (int i = 0; i < count; i++)
			{
				long[] row = returnVector[i];
				if (1000 * endTime >= row[0])
				{
					result[i] = row;
					if (i > 0 && 0 == row[0])
					{
						break;
					}
				}
			}
			return result;
		}

		private long[][] sortMinMaxBlock(long[][] minMaxBlock, int channel)
		{
			global::java.util.Arrays.sort(minMaxBlock, new global::com.mt.Torretia.common.data.acquisition.service.DataAcquisitionReaderService.ChannelComparator(this, channel));
			return minMaxBlock;
		}

		private long[] getAverageFromBlock(long[][] block)
		{
			long[] result = block[0];
			for (int i = 1; i < block.Length; i++)
			{
				long[] cur = block[i];
				for (int j = 1; j < cur.Length; j++)
				{
					result[j] += cur[j];
				}
			}
			for (int i = 1; i < result.Length; i++)
			{
				result[i] = result[i] / block.Length;
			}
			return result;
		}

		private long[] getMedianFromBlock(long[][] block)
		{
			long[] result = block[0];
			for (int i = 1; i < result.Length; i++)
			{
				long[][] sorted = sortMinMaxBlock(block, i);
				result[i] = sorted[sorted.Length / 2][i];
			}
			return result;
		}

		private long[] getMaxFromBlock(long[][] block)
		{
			long[] result = ((long[])block[0]).Clone() as long[];
			int limit;
			for (limit = 1; limit < result.Length; limit++)
			{
				if (-10000000 == result[limit])
				{
					break;
				}
			}
			for (int i = 1; i < block.Length; i++)
			{
				long[] cur = block[i];
				for (int j = 1; j < limit; j++)
				{
					if (result[j] < cur[j]) result[j] = cur[j];
				}
			}
			return result;
		}

		private long[] getMinFromBlock(long[][] block)
		{
			long[] result = ((long[])block[0]).Clone() as long[];
			int limit;
			for (limit = 1; limit < result.Length; limit++)
			{
				if (-10000000 == result[limit])
				{
					break;
				}
			}
			for (int i = 1; i < block.Length; i++)
			{
				long[] cur = block[i];
				for (int j = 1; j < limit; j++)
				{
					if (result[j] > cur[j]) result[j] = cur[j];
				}
			}
			return result;
		}

		/// <summary>
		/// Strips the trailing rows whose time stamp (column 0) is zero.
		/// </summary>
		/// <param name="matrix"></param>
		/// <returns></returns>
		private long[][] trimZeroValues(long[][] matrix)
		{
			int i = matrix.Length;
			if (matrix.Length > 1)
			{
				while (i > 0 && matrix[i - 1][0] == 0)
					--i;
			}
			if (matrix.Length != i)
			{
				long[][] outMatrix = new long[i][];
				global::System.Array.Copy(matrix, 0, outMatrix, 0, i);
				matrix = outMatrix;
			}
			return matrix;
		}

		private long[][] getMinMaxFromArray(long[][] matrix, int startIndex, int blockSize, int activeChannels)
		{
			long[] maxMatrix = ((long[])matrix[startIndex]).Clone() as long[];
			long[] minMatrix = ((long[])matrix[startIndex]).Clone() as long[];
			long[] maxMatrixTime = new long[activeChannels];
			long[] minMatrixTime = new long[activeChannels];

			int endIndex = startIndex + blockSize;
			if (endIndex > matrix.Length)
				endIndex = matrix.Length;

			long startTime = matrix[startIndex][0];
			long endTime = matrix[endIndex - 1][0];
			if (0 == endTime) return new long[][] { new long[activeChannels], new long[activeChannels] };

			for (int i = 0; i < activeChannels; i++)
			{
				maxMatrixTime[i] = startTime;
				minMatrixTime[i] = endTime;
			}
			for (int rowIndex = startIndex; rowIndex < endIndex; rowIndex++)
			{
				long[] curRow = matrix[rowIndex];
				for (int columnIterator = 1; columnIterator < activeChannels; columnIterator++)
				{
					if (maxMatrix[columnIterator] <= curRow[columnIterator])
					{
						maxMatrix[columnIterator] = curRow[columnIterator];
						maxMatrixTime[columnIterator] = curRow[0];
					}
					if (minMatrix[columnIterator] >= curRow[columnIterator])
					{
						minMatrix[columnIterator] = curRow[columnIterator];
						minMatrixTime[columnIterator] = curRow[0];
					}
				}
			}

			long[][] minMaxMatrix = new long[][] { new long[activeChannels], new long[activeChannels] };
			minMaxMatrix[0][0] = startTime;
			minMaxMatrix[1][0] = endTime;
			for (int channel = 1; channel < activeChannels; channel++)
			{
				if (minMatrixTime[channel] < maxMatrixTime[channel])
				{
					minMaxMatrix[0][channel] = minMatrix[channel];
					minMaxMatrix[1][channel] = maxMatrix[channel];
				}
				else
				{
					minMaxMatrix[0][channel] = maxMatrix[channel];
					minMaxMatrix[1][channel] = minMatrix[channel];
				}
			}
			return minMaxMatrix;
		}

		public virtual void processRequest(global::com.mt.Torretia.common.nio.socket.model.TorretiaDataAcquisitionResult resultRequest, global::ch.systemsx.cisd.hdf5.IHDF5Reader reader)
		{
			try
			{
				resultRequest.getCallback().success((object)this.getFullData(resultRequest.getFilename(), resultRequest.getStartTime(), resultRequest.getEndTime(), 0 != resultRequest.getCountOfVisiblePixels() ? resultRequest.getCountOfVisiblePixels() : 200, resultRequest.getSnCollection(), reader));
			}
			catch (global::System.Exception e)
			{
				global::java.lang.Exception e_1 = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(e, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if ((object)e_1 == null)
				{
					throw;
				}
				global::java.lang.Exception e_2 = e_1;
				((global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger)this.LOG).debug(new global::java.lang.StringBuilder().append("DataAcquisitionReaderService->processRequest: ").append(e_2.getMessage()).toString());
				resultRequest.getCallback().error(e_2.getMessage());
			}
		}

		public virtual global::org.json.JSONObject getFileInfo(string filename)
		{
			global::org.json.JSONObject fileInfoJSON = new global::org.json.JSONObject();
			global::ch.systemsx.cisd.hdf5.IHDF5Reader hdf5Reader = createReader(filename);
			if (null == hdf5Reader)
			{
				((global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger)this.LOG).debug("DataAcquisitionReaderService->getFileInfo: hdf5 reader is null");
				return fileInfoJSON;
			}

			fileInfoJSON.put("duration", (object)"");
			fileInfoJSON.put("username", (object)"");
			fileInfoJSON.put("sampleId", (object)"");
			fileInfoJSON.put("date", (object)"");
			fileInfoJSON.put("mcVersion", (object)"");
			fileInfoJSON.put("mcConfig", (object)"");
			fileInfoJSON.put("createdBy", (object)"");
			fileInfoJSON.put("startTime", (object)"");
			fileInfoJSON.put("status", (object)"");
			fileInfoJSON.put("comment", (object)"");
			fileInfoJSON.put("integrations", (object)"");
			fileInfoJSON.put("activeTraces", (object)"");
			fileInfoJSON.put("program", (object)"");

			try
			{
				fileInfoJSON.put("duration", hdf5Reader.int64().getAttr("/info", "duration"));
				fileInfoJSON.put("username", (object)hdf5Reader.@string().getAttr("/info", "username"));
				fileInfoJSON.put("sampleId", (object)hdf5Reader.@string().getAttr("/info", "sampleId"));
				fileInfoJSON.put("date", hdf5Reader.int64().getAttr("/info", "date"));
				fileInfoJSON.put("integrations", (object)hdf5Reader.@string().getAttr("/program/definition", "integrations"));
				if (((global::ch.systemsx.cisd.hdf5.IHDF5LegacyReader)hdf5Reader).hasAttribute("/info", "mcVersion"))
				{
					fileInfoJSON.put("mcVersion", (object)hdf5Reader.@string().getAttr("/info", "mcVersion"));
				}
				if (((global::ch.systemsx.cisd.hdf5.IHDF5LegacyReader)hdf5Reader).hasAttribute("/info", "mcConfiguration"))
				{
					fileInfoJSON.put("mcConfig", (object)hdf5Reader.@string().getAttr("/info", "mcConfiguration"));
				}
				if (((global::ch.systemsx.cisd.hdf5.IHDF5LegacyReader)hdf5Reader).hasAttribute("/info", "createdBy"))
				{
					fileInfoJSON.put("createdBy", (object)hdf5Reader.@string().getAttr("/info", "createdBy"));
				}
				if (((global::ch.systemsx.cisd.hdf5.IHDF5LegacyReader)hdf5Reader).hasAttribute("/info", "startTime"))
				{
					fileInfoJSON.put("startTime", (object)hdf5Reader.@string().getAttr("/info", "startTime"));
				}
				if (((global::ch.systemsx.cisd.hdf5.IHDF5LegacyReader)hdf5Reader).hasAttribute("/info", "status"))
				{
					fileInfoJSON.put("status", (object)hdf5Reader.@string().getAttr("/info", "status"));
				}
				if (((global::ch.systemsx.cisd.hdf5.IHDF5LegacyReader)hdf5Reader).hasAttribute("/info", "comment"))
				{
					fileInfoJSON.put("comment", (object)hdf5Reader.@string().getAttr("/info", "comment"));
				}
				if (((global::ch.systemsx.cisd.hdf5.IHDF5LegacyReader)hdf5Reader).hasAttribute("/info", "activeTraces"))
				{
					fileInfoJSON.put("activeTraces", (object)hdf5Reader.@string().getAttr("/info", "activeTraces"));
				}
				if (((global::ch.systemsx.cisd.hdf5.IHDF5LegacyReader)hdf5Reader).hasAttribute("/info", "program"))
				{
					fileInfoJSON.put("program", (object)hdf5Reader.@string().getAttr("/info", "program"));
				}
			}
			catch (global::System.Exception e)
			{
				global::java.lang.Exception e_1 = global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(e, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None);
				if ((object)e_1 == null)
				{
					throw;
				}
				global::java.lang.Exception e_2 = e_1;
				((global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger)this.LOG).debug(new global::java.lang.StringBuilder().append("DataAcquisitionReaderService->getFileInfo: exception: ").append(e_2.getMessage()).toString());
			}
			global::java.util.List modelnames = hdf5Reader.@object().getAllGroupMembers("/");
			global::org.json.JSONArray productNameJSON = new global::org.json.JSONArray();
			global::org.json.JSONArray settingsJSON = new global::org.json.JSONArray();
			global::org.json.JSONArray linesJSON = new global::org.json.JSONArray();
			global::org.json.JSONArray integrationsJSON = new global::org.json.JSONArray();
			global::java.util.Iterator enumerator = modelnames.iterator();
			while (enumerator.hasNext())
			{
				string obj = (string)enumerator.next();
				if (!"/info".Equals("/" + obj) && !"__DATA_TYPES__".Equals(obj) && !"/program".Equals("/" + obj))
				{
					global::java.util.List serialnumbers = hdf5Reader.@object().getAllGroupMembers("/" + obj);
					global::java.util.Iterator iterator = serialnumbers.iterator();
					while (iterator.hasNext())
					{
						string sn = (string)iterator.next();
						productNameJSON.put((object)new global::java.lang.StringBuilder().append("/").append(obj).append("/").append(sn).toString());
						try
						{
							global::org.json.JSONArray jSONArray = settingsJSON;
							jSONArray.put((object)new global::org.json.JSONObject(hdf5Reader.@string().getAttr(new global::java.lang.StringBuilder().append("/").append(obj).append("/").append(sn).toString(), "settings")));
						}
						catch (global::System.Exception e_3)
						{
							if ((object)global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(e_3, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None) == null)
							{
								throw;
							}
							settingsJSON.put((object)new global::org.json.JSONObject());
						}
					}
				}
				else if ("/program".Equals("/" + obj))
				{
					try
					{
						global::com.mt.Torretia.common.model.program.ProgramDefinitionModel definitionModel = (global::com.mt.Torretia.common.model.program.ProgramDefinitionModel)hdf5Reader.compound().read("/program/definition", global::ikvm.runtime.Util.getClassFromTypeHandle(typeof(global::com.mt.Torretia.common.model.program.ProgramDefinitionModel).TypeHandle));
						fileInfoJSON.put("program-definition", (object)new global::org.json.JSONObject((object)definitionModel));

						global::ch.systemsx.cisd.hdf5.HDF5CompoundDataList[] linesModel = (global::ch.systemsx.cisd.hdf5.HDF5CompoundDataList[])hdf5Reader.compound().readArray("/program/lines", global::ikvm.runtime.Util.getClassFromTypeHandle(typeof(global::ch.systemsx.cisd.hdf5.HDF5CompoundDataList).TypeHandle));
						global::ch.systemsx.cisd.hdf5.HDF5CompoundDataList[] array = linesModel;
						int length = array.Length;
						for (int i = 0; i < length; i++)
						{
							global::ch.systemsx.cisd.hdf5.HDF5CompoundDataList element = array[i];
							linesJSON.put((object)new global::org.json.JSONArray((object)(object[])element.toArray()));
						}
						fileInfoJSON.put("program-lines", (object)linesJSON);

						if (((global::ch.systemsx.cisd.hdf5.IHDF5SimpleReader)hdf5Reader).exists("/program/integrations"))
						{
							global::com.mt.Torretia.common.model.program.ProgramIntegrationParametersModel[] integrationsModel = (global::com.mt.Torretia.common.model.program.ProgramIntegrationParametersModel[])hdf5Reader.compound().readArray("/program/integrations", global::ikvm.runtime.Util.getClassFromTypeHandle(typeof(global::com.mt.Torretia.common.model.program.ProgramIntegrationParametersModel).TypeHandle));
							global::com.mt.Torretia.common.model.program.ProgramIntegrationParametersModel[] array2 = integrationsModel;
							int length2 = array2.Length;
							for (int i = 0; i < length2; i++)
							{
								global::com.mt.Torretia.common.model.program.ProgramIntegrationParametersModel element2 = array2[i];
								integrationsJSON.put((object)new global::org.json.JSONObject((object)element2));
							}
						}
						fileInfoJSON.put("program-integrations", (object)integrationsJSON);
					}
					catch (global::System.Exception e_5)
					{
						if ((object)global::IKVM.Runtime.ByteCodeHelper.MapException<global::java.lang.Exception>(e_5, global::IKVM.Runtime.ByteCodeHelper.MapFlags.None) == null)
						{
							throw;
						}
					}
				}
			}

			fileInfoJSON.put("instruments", (object)productNameJSON);
			fileInfoJSON.put("instrumentSettings", (object)settingsJSON);
			closeReader(hdf5Reader);
			fileInfoJSON.put("sampleData", (object)this.getFullData(filename, 0, 1, 100, "", null));
			return fileInfoJSON;
		}

		public virtual global::java.util.Map getFullData(string filename, string json)
		{
			global::org.json.JSONArray jsonArr = new global::org.json.JSONArray();
			if (!"".Equals(json))
				jsonArr = new global::org.json.JSONArray((string)json);

			global::java.util.HashMap resultData = new global::java.util.HashMap();
			global::ch.systemsx.cisd.hdf5.IHDF5Reader reader = createReader(filename);
			if (reader == null)
			{
				((global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger)this.LOG).debug("DataAcquisitionReaderService->getFileInfo: hdf5 reader is null");
				return resultData;
			}

			int startTime = 0;
			int endTime = 0;
			global::java.util.Iterator iE_getProject = reader.@object().getAllGroupMembers("/").iterator();
			while (iE_getProject.hasNext())
			{
				string groupName = (string)iE_getProject.next();
				if (!"/info".Equals("/" + groupName) && !"__DATA_TYPES__".Equals(groupName) && !"/program".Equals("/" + groupName))
				{
					global::java.util.List serialNumbers = reader.@object().getAllGroupMembers("/" + groupName);
					global::java.util.Iterator iE_getSn = serialNumbers.iterator();
					while (iE_getSn.hasNext())
					{
						string sn = (string)iE_getSn.next();
						bool requested = true;
						for (int r = 0; r < jsonArr.length(); r++)
						{
							requested = false;
							if (sn.Equals(jsonArr.getJSONObject(r).get("sn")))
							{
								requested = true;
								break;
							}
						}
						if (!requested)
						{
							continue;
						}
						global::com.mt.Torretia.common.model.instrument.BaseInstrument instrument = global::com.mt.Torretia.common.model.InstrumentFactory.createInstrument(groupName, null);
						instrument.setSerialNumber(sn);
						float dataRate = reader.float32().getAttr(instrument.getHDF5DatasetName(), "datarate");
						instrument.setDataRate(dataRate);
						int maxPixels = global::java.lang.Math.round((float)(dataRate * endTime) + 1f);
						long[][] data = getData(reader, instrument, startTime, endTime, maxPixels);
						if (null != data && 0 != data.Length)
						{
							resultData.put(instrument, data);
						}
					}
				}
			}
			closeReader(reader);
			return resultData;
		}

		sealed class ChannelComparator : global::java.lang.Object, global::java.util.Comparator
		{
			internal int channel;

			internal DataAcquisitionReaderService owner;

			public int compare(long[] prev, long[] next)
			{
				return (int)(prev[this.channel] - next[this.channel]);
			}

			internal ChannelComparator(DataAcquisitionReaderService dars, int i)
			{
				this.owner = dars;
				this.channel = i;
			}

			int global::java.util.Comparator.compare(object x0, object x1)
			{
				return this.compare((long[])x0, (long[])x1);
			}

			public global::java.util.Comparator thenComparing(global::java.util.Comparator other)
			{
				return global::java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, other);
			}

			public global::java.util.Comparator reversed()
			{
				return global::java.util.Comparator.__n0fc25931f46fc65a052dbe47(this);
			}

			public global::java.util.Comparator thenComparing(global::java.util.function.Function keyExtractor, global::java.util.Comparator keyComparator)
			{
				return global::java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, keyExtractor, keyComparator);
			}

			public global::java.util.Comparator thenComparing(global::java.util.function.Function keyExtractor)
			{
				return global::java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, keyExtractor);
			}

			public global::java.util.Comparator thenComparingInt(global::java.util.function.ToIntFunction keyExtractor)
			{
				return global::java.util.Comparator.__nb04b953c84fde04b7646fdaf(this, keyExtractor);
			}

			public global::java.util.Comparator thenComparingLong(global::java.util.function.ToLongFunction keyExtractor)
			{
				return global::java.util.Comparator.__na9863834c1fecd6e3862a9ac(this, keyExtractor);
			}

			public global::java.util.Comparator thenComparingDouble(global::java.util.function.ToDoubleFunction keyExtractor)
			{
				return global::java.util.Comparator.__nf585929e0bbd59de4c59f838(this, keyExtractor);
			}

			bool global::java.util.Comparator.equals(object obj)
			{
				return global::java.lang.Object.instancehelper_equals(this, obj);
			}
		}

		public class WrappedLogger : global::java.lang.Object, global::com.mt.Torretia.common.nio.socket.model.TorretiaLogger
		{
			public WrappedLogger()
			{
			}

			public virtual void debug(string message)
			{
				global::java.lang.System.@out.println(message);
			}

			public virtual void dispose()
			{
			}
		}
	}

#endif
}
#pragma warning restore 1591
