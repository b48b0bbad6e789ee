/*
 * Decodes captured packet records into layers of protocol fields. The field layouts come from
 * definitions held in three static in-memory database images. LoadDatabases must run first: it
 * fills the protocol, record and field images and builds the link table that DecodeNextProtocol
 * uses to chain a layer to the next one by parent name plus selector value. The read loops load
 * each 16-byte record header into Record and the record bytes into RecordData. StartRecordDecode
 * then walks DecodeFields, DecodeField and ReadFieldValues, which share ReadOffset and
 * ActiveFields. Accepted records go into a fixed-size temporary index that LoadRecordIndex
 * reloads, and queued fields feed BuildTree.
 */
using System.Globalization;
using System.Text;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System;
namespace DBS
{
	public partial class PacketDecoder
	{
		/// <summary>
		/// Number of protocol layers tracked per record. Record.Fields, Protocols and each
		/// MatchTable row have this many slots.
		/// </summary>
		public const int FieldCount = 8;
		/// <summary>
		/// Byte position of SecondaryLength inside the 128-byte field block that SaveToBuffer lays
		/// out and ReadDefinition reads back.
		/// </summary>
		private const int SecondaryLengthOffset = 100;
		/// <summary>
		/// Process id appended to the temporary index file names, so each running process gets its
		/// own ph0 and ph1 files.
		/// </summary>
		private static int processId;
		/// <summary>
		/// Static images shared by every decoder instance: 4000 protocol blocks of 256 bytes, 8000
		/// record blocks of 256 bytes and 4000 field blocks of 128 bytes. LoadDatabases fills them
		/// and SaveDatabases writes them back.
		/// </summary>
		private static MemoryStream protocolsMemory; //memory file containing protocol definitions
		private static MemoryStream recordsMemory; // memory file contains record defintions
		private static MemoryStream fieldsMemory; // contains field definitions
		/// <summary>
		/// Set by LoadDatabases before it loads, so later calls return at once. It is reset to
		/// false when loading fails, so a retry can run.
		/// </summary>
		public static bool IsLoaded;
		private DateTime startTime;
		public FileStream PacketFile;
		public FileStream OutputFile;
		public FileStream ExportFile;
		/// <summary>
		/// Each temp file has a writer and a separate reader on the same file, both opened with
		/// shared read/write access. LoadRecordIndex can therefore read entries while a read loop
		/// is still appending them.
		/// </summary>
		private BinaryReader indexReader;
		private BinaryWriter indexWriter;
		private BinaryReader fieldReader;
		private BinaryWriter fieldWriter;
		public FileStream DataFile;
		public BinaryReader dataReader;
		public RichTextBox OutputBox; //if null the message boxes are used for error messages
		/// <summary>
		/// Counts decode exceptions during a read. ReadRecordsWithProgress stops once it passes 50.
		/// </summary>
		public int ErrorCount = 0;
		public PacketHeader Header;
		/// <summary>
		/// Index of the last byte the decoder may read in the current record, normally Length - 1.
		/// Action 3 in StoreFieldValue can lower it for the rest of the record.
		/// </summary>
		public int LastRecordIndex;
		/// <summary>
		/// Allocates every reusable buffer once, so the per-record decode path only resets them.
		/// The header fields start with fixed values that OpenPacketFile replaces when a file is
		/// opened.
		/// </summary>
		public PacketDecoder()
		{
			Header.Magic = 1399614546;
			Header.Major = 1898931046;
			Header.Minor = -1421120754;
			Header.Reserved = 35;
			Header.HeaderFlags = 53;
			Header.LinkType = 1;
			// Record.Fields and MatchTable hold structs, so Reset is called on each element in
			// place to give it its arrays and builders.
			Record = new RecordBuffer(1);
			for(int i = 0; i < FieldCount; i++)
			{
				Record.Fields [i].Reset(1);
			}
			Protocols = new ProtocolEntry[FieldCount];
			for(int i = 0; i < FieldCount; i++)
			{
				Protocols [i] = new ProtocolEntry(1);
			}
			candidateEntry = new ProtocolEntry(1);
			cacheKeyBuilder = new StringBuilder();
			tempBuffer = new MemoryStream();
			protocolKey = new StringBuilder();
			alternateKey = new StringBuilder();
			unknownName = new StringBuilder();
			// Room for 200 protocol-chain criteria, each a row of FieldCount expected layer names.
			// MatchesProtocols tests the first MatchCount rows.
			MatchTable = new FieldMatch[200, FieldCount];
			for(int i = 0; i < 200; i++)
			{
				for(int j = 0; j < FieldCount; j++)
				{
					MatchTable [i, j].Field.Reset(1);
				}
			}
			FieldIndexTable = new FieldIndex(1);
			for(int i = 0; i < FieldIndexTable.Entries.Length; i++)
			{
				FieldIndexTable.Entries [i] = new Condition(1);
			}
			ProtocolRules = new ProtocolRule[1];
			ProtocolRules [0] = new ProtocolRule(1);
			PatternBytes = new byte[10];
			nameBuffer = new byte[20];
			// Record timestamps count seconds from this date; AddHeaderRecords adds them to it.
			BaseTime = new DateTime(1970, 1, 1);
			// Default names. Link types 1 and 105 select the first layer, and the two IP names
			// trigger the two-value key choice in DecodeNextProtocol. PppTypeName has the same
			// default as LinkType1Name, so its type-value test only runs for values the below-1536
			// test lets through.
			LinkType1Name = "ETHER";
			LinkType105Name = "WLAN";
			PppTypeName = "ETHER";
			IpTypeName = "UDP";
			IpAltName = "TCP";
			// Read before OpenTempFiles, which builds the temp file names from it.
			processId = System.Diagnostics.Process.GetCurrentProcess().Id;
			OpenTempFiles();
		}
		// makes the record index files ph0/ph1 and the statistics of a new read
		private void OpenTempFiles()
		{
			// A second call closes and deletes the previous pair first, so each read starts with
			// empty index files.
			if(indexWriter != null)
			{
				CloseTempFiles();
			}
			// FileMode.Create truncates any file left by an earlier process that had the same id.
			FileStream indexFile = new FileStream(Application.StartupPath + "\\ph0" + processId.ToString (), FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			indexWriter = new BinaryWriter(indexFile);
			// The reader opens the same file by name. FileShare.ReadWrite on both handles lets the
			// two coexist.
			indexReader = new BinaryReader(new FileStream(indexFile.Name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
			FileStream fieldFile = new FileStream(Application.StartupPath + "\\ph1" + processId.ToString (), FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			fieldWriter = new BinaryWriter(fieldFile);
			fieldReader = new BinaryReader(new FileStream(fieldFile.Name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
			// Extended field data starts again at offset 0, and the selection counters and the
			// summary table are cleared for the new read.
			ExtendedOffset = 0L;
			Counters = new RecordCounters(0);
			CacheTable = new Hashtable();
		}
		// links each protocol to the parents named in its slots: parent name + value, or parent name + "?" + n when it is found by its signature
		public void LoadProtocolLinks()
		{
			// Each key maps to a ProtocolReference holding the child's block index and name. A
			// later protocol with the same key replaces an earlier one, because the indexer
			// assigns rather than adds.
			protocolLinks = new Hashtable();
			Hashtable signatureCounts = new Hashtable();
			ProtocolEntry entry = new ProtocolEntry(1);
			// Scans all 4000 protocol blocks by index. Read(int) leaves Name empty for an unused
			// block, and that block is skipped.
			for(int i = 0; i < 4000; i++)
			{
				entry.Read(i);
				if(entry.Name.Length == 0)
				{
					continue;
				}
				// Up to six parent slots per protocol, stopping at the first slot with an empty
				// label.
				for(int j = 0; j < 6; j++)
				{
					string parent = ByteStrings.ReadText(entry.Slots [j].Label);
					if(parent.Length == 0)
					{
						break;
					}
					ProtocolReference reference = new ProtocolReference(1);
					reference.Index = i;
					reference.Name = entry.Name;
					// Only the first four slots can be signature links, flagged by Flags[0] to
					// Flags[3]. The counter n numbers signature children per parent in block
					// order: the first such child of parent P gets key P?0 and the next P?1.
					// DecodeNextProtocol tries them in that order.
					if(j < 4 && entry.Flags [j])
					{
						int n = signatureCounts.ContainsKey(parent) ? (int) signatureCounts [parent] : 0;
						signatureCounts [parent] = n + 1;
						protocolLinks [parent + "?" + n.ToString()] = reference;
					}
					else
					{
						// Example: slot label ETHER with code 1234 gives the key ETHER1234.
						protocolLinks [parent + entry.Slots [j].Code.ToString()] = reference;
					}
				}
			}
		}
		/// <summary>
		/// When the name cannot be opened (empty, starting with ?, or not found), the entry keeps
		/// the name but its definition is cleared. ClearState empties Definition.Name, so
		/// DecodeFields then reads nothing for that layer.
		/// </summary>
		private void LoadProtocolEntry(ref ProtocolEntry entry, ProtocolReference reference)
		{
			if(!entry.Open(reference.Name))
			{
				entry.Name = reference.Name;
				entry.Definition.ClearState();
			}
		}
		private static CultureInfo culture; //culture info of protocol definitions
		private static Calendar calendar; //calendar info
		public static DateTime BaseTime; //reference date/time for conversion
		public double TimeZoneOffset; // how much local time is different from that given in packets (for timezone differences)
		public Hashtable CacheTable; // list values used to calculate summary statistics
		private CacheEntry currentEntry;
		private StringBuilder cacheKeyBuilder; //used in summarising packets
		private string cacheKey; //used as hash table key in summarising packets
		public MemoryStream tempBuffer;
		public StreamWriter textWriter;
		public StreamReader textReader;
		public Queue Records; //stores the decoded records
		private static Hashtable protocolLinks;
		private static bool intelOrder;
		/// <summary>
		/// Offset of the next unread byte in RecordData. Every field reader advances it, and
		/// TestField restores it after a peek.
		/// </summary>
		public int ReadOffset = 0; // record relative field position
		/// <summary>
		/// Offset where the latest field's bytes began. EnqueueField copies it into the queued
		/// record's ValueStart.
		/// </summary>
		public int ValueStart = 0;
		public int EntryCount;
		/// <summary>
		/// currentDefinition and currentField track the definition and field being decoded, so the
		/// read loops' error messages can name them.
		/// </summary>
		private ProtocolDefinition currentDefinition;
		private int currentField;
		/// <summary>
		/// Set by DecodeRepeated to the last Mode 5 field it passed over. That field is read when
		/// no other field in a pass matches.
		/// </summary>
		private ProtocolDefinition fallbackDefinition;
		private int fallbackIndex;
		/// <summary>
		/// During StartRecordDecode this is the index of the layer being decoded. When
		/// StartRecordDecode returns it has been incremented into the count of layers used.
		/// </summary>
		public int ActiveFields;
		/// <summary>
		/// First free 128-byte field block. It is kept in the first four bytes of the field image,
		/// and LoadNextFreeField never returns 0.
		/// </summary>
		public int NextFreeField;
		/// <summary>
		/// Bytes of the current record. It can be shorter than Record.Info.Length when the file
		/// ends early, because ReadableLength caps the read.
		/// </summary>
		public byte[] RecordData;
		private byte[] spareBytes;
		public FieldMatch[,] MatchTable;
		public int MatchCount; // number of criterion
		/// <summary>
		/// Conditions on field values. MatchesConditions tests the first IndexCount entries.
		/// </summary>
		public FieldIndex FieldIndexTable;
		public int IndexCount;
		private Condition currentCondition;
		private FieldDefinition conditionField;
		public string ProtocolName; //protocol name of packet read
		/// <summary>
		/// Offset of the current top-level layer, set by DecodeProtocol. Domain-name compression
		/// offsets are added to it.
		/// </summary>
		public int recordStart;
		public RecordBuffer Record;
		/// <summary>
		/// When set, ReadRecordsQuietly indexes the record it has just read and stops, even if that
		/// record does not match.
		/// </summary>
		public bool StopRequested = false;
		private byte[] recordBytes;
		public RecordCounters Counters;
		public int RuleCount; //number of criterion for selecting packets
		public ProtocolRule[] ProtocolRules; //conditions for packet selection
		/// <summary>
		/// When true, PassesFilters accepts every record without checking rules or the pattern.
		/// </summary>
		public bool NoRules;
		/// <summary>
		/// Byte pattern of PatternLength bytes that PassesFilters searches for anywhere in the
		/// record. A length of 0 turns the search off.
		/// </summary>
		public byte[] PatternBytes;
		public int PatternLength = 0;
		/// <summary>
		/// Next free byte offset in the ph1 file. WriteRecordIndex adds 51 for each extra layer it
		/// appends.
		/// </summary>
		public long ExtendedOffset;
		/// <summary>
		/// File offset of the record body loaded by LoadRecordIndex. ReadDataRecord rereads the
		/// bytes from here.
		/// </summary>
		public long DataOffset;
		/// <summary>
		/// Count of entries appended to the ph0 index. It is reset when a packet file is opened.
		/// </summary>
		public int WrittenCount;
		/// <summary>
		/// One loaded protocol entry per layer, indexed like Record.Fields. ByteOrder of the entry
		/// at ActiveFields decides integer byte order in ReadFieldValues.
		/// </summary>
		public ProtocolEntry[] Protocols;
		private StringBuilder protocolKey;
		private StringBuilder alternateKey;
		private StringBuilder unknownName;
		/// <summary>
		/// Scratch entry for testing signature candidates, so a rejected candidate never overwrites
		/// a layer in Protocols.
		/// </summary>
		private ProtocolEntry candidateEntry;
		public static ProtocolReference DefaultReference;
		private int fieldSize;
		/// <summary>
		/// Name of the outermost definition in DecodeRepeated. It is given as owner to queued Mode
		/// 1 fields of nested levels, so BuildTree attaches them to the outer node.
		/// </summary>
		private string repeatOwner;
		public static string EthernetTypeName;
		public static string IpTypeName;
		public static string IpAltName;
		public static string VlanTypeName;
		public static string LinkType1Name;
		public static string LinkType105Name;
		public static string PppTypeName;
		public static string ArpTypeName;
		public static string UdpTypeName;
		public static string TcpTypeName;
		public static string IcmpTypeName;
		public static string DnsTypeName;
		public static string DhcpTypeName;
		public static string HttpTypeName;
		public static string SmtpTypeName;
		public static string FtpTypeName;
		private static ProtocolEntry[] summaryEntries;
		private static int summaryCount;
		/// <summary>
		/// Shared 20-byte scratch buffer for names read from the images. Index entries use 14 of
		/// its bytes.
		/// </summary>
		private static byte[] nameBuffer;

		/// <summary>
		/// Deletes each file only after both of its handles are closed, since they were opened
		/// without delete sharing.
		/// </summary>
		public void CloseTempFiles()
		{
			indexReader.Close();
			indexWriter.Close();
			File.Delete(Application.StartupPath + "\\ph0" + processId.ToString ());
			fieldReader.Close();
			fieldWriter.Close();
			File.Delete(Application.StartupPath + "\\ph1" + processId.ToString ());
		}
		/// <summary>
		/// Lets the user pick a capture file, closes the previous one, starts fresh temp files and
		/// reads the 24-byte file header as six little-endian 32-bit values. On success position is
		/// 24, the offset of the first record. If the dialog is cancelled, the ref arguments keep
		/// their values, though the old reader has already been closed.
		/// </summary>
		public void OpenPacketFile(OpenFileDialog dialog, ref BinaryReader reader, ref FileStream stream, ref string fileName, ref long position)
		{
			dialog.DefaultExt = "pkt";
			dialog.Filter = "Packet Files(*.pkt)|*.pkt|Text Files(*.txt)|*.txt|All Files(*.*)|*.*";
			dialog.Title = "Packet File Selection(*.pkt}";
			if(!(reader == null))
			{
				reader.Close();
				stream.Close();
			}
			if(dialog.ShowDialog() == DialogResult.OK)
			{
				fileName = dialog.FileName;
				if(!(fileName == null))
				{
					ErrorCount = 0;
					OpenTempFiles();
					// Opened with a 6,000,000-byte buffer and shared read/write access. The read
					// loops later hand this same stream to AttachDataFile.
					stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 6000000);
					reader = new BinaryReader(stream);
					WrittenCount = 0;
					Header.Magic = reader.ReadInt32();
					Header.Major = reader.ReadInt32();
					Header.Minor = reader.ReadInt32();
					Header.Reserved = reader.ReadInt32();
					Header.HeaderFlags = reader.ReadInt32();
					Header.LinkType = reader.ReadInt32();
					// Only link types 1 and 105 set the first layer's name. Any other type leaves
					// ProtocolName unchanged.
					if(Header.LinkType == 1)
					{
						ProtocolName = LinkType1Name;
					}
					else if(Header.LinkType == 105)
					{
						ProtocolName = LinkType105Name;
					}
					position = 24L;
				}
			}
		}
		/// <summary>
		/// Groups selected records by their layer chain for summary statistics. The key is the
		/// layer names joined, so layers A, B and C give the key ABC. Each entry sums byte lengths,
		/// counts hits and lists the index positions of its records.
		/// </summary>
		public void CacheCurrentRecord()
		{
			cacheKeyBuilder.Length = 0;
			for(int i = 0; i < FieldCount; i++)
			{
				if(Record.Fields [i].Name.Length > 0)
				{
					cacheKeyBuilder.Append(Record.Fields [i].Name);
				}
			}
			cacheKey = cacheKeyBuilder.ToString();
			// CacheEntry is a struct, so the copy taken from the table is changed and then stored
			// back. Without the final assignment, Total and Hits would not change in the table.
			if(CacheTable.Contains(cacheKey))
			{
				currentEntry = (CacheEntry) CacheTable[cacheKey];
				currentEntry.Total = currentEntry.Total + (int) Record.Info.Length;
				currentEntry.Hits++;
				// Selected has already been incremented for this record, so Selected - 1 is its
				// 0-based entry in the ph0 index, the number LoadRecordIndex takes.
				currentEntry.Children.Append(Counters.Selected - 1);
				CacheTable[cacheKey] = currentEntry;
			}
			else
			{
				currentEntry = default(CacheEntry);
				currentEntry.Total = (int) Record.Info.Length;
				currentEntry.Hits = 1;
				currentEntry.Values = new string[FieldCount];
				currentEntry.Children = new IntSequence();
				currentEntry.LastField = Counters.Selected - 1;
				currentEntry.Children.Append(Counters.Selected - 1);
				// A new entry also stores a snapshot of each layer in Rule, the same ProtocolRule
				// shape that PassesFilters checks.
				CopyFieldSnapshots(ref currentEntry);
				for(int i = 0; i < FieldCount; i++)
				{
					if(Record.Fields [i].Name.Length > 0)
					{
						currentEntry.Values [i] = Record.Fields [i].Name;
					}
				}
				CacheTable.Add(cacheKey, currentEntry);
			}
		}
		/// <summary>
		/// Copies names and value texts layer by layer. It stops after the first empty name, which
		/// is still copied; later snapshots keep their default values.
		/// </summary>
		private void CopyFieldSnapshots(ref CacheEntry entry)
		{
			entry.Rule.Fields = new FieldSnapshot[FieldCount];
			for(int i = 0; i < FieldCount; i++)
			{
				entry.Rule.Fields [i].Name = Record.Fields [i].Name;
				if(Record.Fields [i].Name.Length == 0)
				{
					return;
				}
				entry.Rule.Fields [i].Value = Record.Fields [i].Value;
				entry.Rule.Fields [i].Separator = Record.Fields [i].Separator;
				entry.Rule.Fields [i].ValueText = Record.Fields [i].ValueText.ToString();
				entry.Rule.Fields [i].HexText = Record.Fields [i].HexText.ToString();
			}
		}
		/// <summary>
		/// Reads records from position to the end of the stream. Each is decoded without queuing,
		/// and those RecordMatches accepts are indexed and cached. Records whose 0-based number is
		/// below start are skipped, and a nonzero end stops after record number end. The status
		/// panels and progress bar refresh whenever sinceUpdate reaches updateInterval bytes, and
		/// the loop stops after more than 50 decode errors.
		/// </summary>
		public void ReadRecordsWithProgress(StatusBar statusBar, ProgressBar progressBar, ref BinaryReader reader, int start, int end, ref FileStream stream, ref long position, ref long sinceUpdate, ref long updateInterval)
		{
			// When an OutputBox is set, error text goes into tempBuffer through textWriter.
			// textReader on the same buffer lets that text be read back.
			textWriter = new StreamWriter(tempBuffer);
			textReader = new StreamReader(tempBuffer);
			statusBar.Panels [2].Text = "READING";
			AttachDataFile(stream);
			long dataPosition = 0L;
			bool atEnd = false;
			do
			{
				try
				{
					if(position >= stream.Length)
					{
						atEnd = true;
					}
					else
					{
						// Bytes 8 to 11 of the 16-byte header hold the record length, least
						// significant byte first: bytes 3C 00 00 00 give 60.
						Record.Header = reader.ReadBytes(16);
						Record.Info.Length = Record.Header [8];
						Record.Info.Length += (uint) Record.Header [9] << 8;
						Record.Info.Length += (uint) Record.Header [10] << 16;
						Record.Info.Length += (uint) Record.Header [11] << 24;
						// position moves past the header and the body by the stated length, even
						// if fewer bytes remain. The next comparison with stream.Length then ends
						// the loop.
						position += 16U + Record.Info.Length;
						sinceUpdate += 16U + Record.Info.Length;
						// Body offset in the file, stored in the index so the bytes can be reread
						// later through ReadDataRecord.
						dataPosition = reader.BaseStream.Position;
						RecordData = reader.ReadBytes(ReadableLength(reader.BaseStream));
						Counters.Read++;
						// Read is already incremented, so Read - 1 is this record's 0-based
						// number. With start 10, the first ten records are read but skipped.
						if(Counters.Read - 1 < start)
						{
							continue;
						}
						// With end 20, records 0 to 20 are processed and the loop breaks on record
						// 21.
						if(end > 0 && Counters.Read - 1 > end)
						{
							break;
						}
						// Decoding without queuing fills only Record.Fields, which is all the
						// match test, the index and the cache need.
						StartRecordDecode(false);
						if(RecordMatches())
						{
							WriteRecordIndex(dataPosition);
							Counters.Selected ++;
							CacheCurrentRecord();
						}
					}
				}
				catch(EndOfStreamException)
				{
					MessageBox.Show("end of file found unexpectedly");
					atEnd = true;
				}
				catch(Exception ex)
				{
					// A decode error leaves the layers found so far in Record.Fields. The record
					// is still tested and indexed with those layers before the error is reported.
					if(RecordMatches())
					{
						WriteRecordIndex(dataPosition);
						Counters.Selected ++;
						CacheCurrentRecord();
					}
					ErrorCount++;
					if(OutputBox == null)
					{
						MessageBox.Show("Bad protocol Definition: at record " + Counters.Selected.ToString() + " " + currentDefinition.Name + " field " + currentField.ToString() + Record.Fields [ActiveFields].Name + "\n" + ex.ToString());
					}
					else
					{
						textWriter.WriteLine("Error: " + ErrorCount.ToString());
						textWriter.WriteLine("Field Decode Error!!!");
						textWriter.WriteLine("Record Number: " + Counters.Selected.ToString());
						textWriter.WriteLine("Record:" + currentDefinition.Name + "  Field: " + currentField.ToString() + "  Protocol:" + Record.Fields [ActiveFields].Name);
						textWriter.WriteLine(" ");
						textWriter.WriteLine(ex.ToString());
						textWriter.WriteLine("___________________________________________________________________________________________________________________");
					}
				}

				// The progress value is in 2048-byte units: position 1,048,576 shows as 512.
				if(sinceUpdate >= updateInterval)
				{
					sinceUpdate = 0L;
					statusBar.Panels [0].Text = "Read: " + Counters.Read.ToString();
					statusBar.Panels [1].Text = "Selected: " + Counters.Selected.ToString();
					statusBar.Panels [3].Text = "Errors: " + ErrorCount.ToString();
					progressBar.Value = (int) (position / 2048L);
					progressBar.Refresh();
				}
				// More than 50 errors ends the read, and the status panel reports that the read
				// was stopped by errors.
				if(ErrorCount > 50)
				{
					break;
				}
			} while(!atEnd);
			if(ErrorCount <= 50)
			{
				statusBar.Panels [2].Text = "Complete";
			}
			if(ErrorCount > 50)
			{
				statusBar.Panels [2].Text = "Stopped by errors!";
			}
			statusBar.Panels [0].Text = "Read: " + Counters.Read.ToString();
			statusBar.Panels [1].Text = "Selected: " + Counters.Selected.ToString();
			progressBar.Value = (int) (position / 2048L);
		}
		/// <summary>
		/// Reads forward until a record matches, StopRequested is set, the stream ends, or the
		/// record count passes a nonzero end. Each record is decoded with a field queue, so the
		/// last one can be shown by BuildTree. Returns true only when the end of the stream was
		/// reached.
		/// </summary>
		public bool ReadRecordsQuietly(StatusBar statusBar, ProgressBar progressBar, ref BinaryReader reader, int start, int end, ref FileStream stream, ref long position, ref long sinceUpdate, ref long updateInterval)
		{
			statusBar.Panels [0].Text = "READING";
			AttachDataFile(stream);
			long dataPosition = 0L;
			bool atEnd = false;
			do
			{
				try
				{
					// A short header read is turned into EndOfStreamException, so a truncated tail
					// ends the loop the same way a clean end does.
					Record.Header = reader.ReadBytes(16);
					if(Record.Header.Length < 16)
					{
						throw new System.IO.EndOfStreamException();
					}
					Record.Info.Length = Record.Header [8];
					Record.Info.Length += (uint) Record.Header [9] << 8;
					Record.Info.Length += (uint) Record.Header [10] << 16;
					Record.Info.Length += (uint) Record.Header [11] << 24;
					position += 16U + Record.Info.Length;
					sinceUpdate += 16U + Record.Info.Length;
					dataPosition = reader.BaseStream.Position;
					RecordData = reader.ReadBytes(ReadableLength(reader.BaseStream));
					Counters.Read++;
					// Decoding with enqueue rebuilds Records from scratch for this record.
					StartRecordDecode(true);
					// The non-short-circuit | always evaluates RecordMatches. A set StopRequested
					// forces the current record into the index.
					if( RecordMatches() | StopRequested)
					{

						WriteRecordIndex(dataPosition);
						Counters.Selected++;
					}
				}
				catch(EndOfStreamException)
				{
					// Reaching the end of the stream is the normal way out, and it makes the
					// method return true.
					atEnd = true;
				}
				catch(Exception ex)
				{
					
					if(OutputBox == null)
					{
						MessageBox.Show("Bad protocol Definition: at record " + Counters.Selected.ToString() + " " + currentDefinition.Name + " field " + currentField.ToString() + "\n" + Record.Fields [ActiveFields].Name + ex.ToString());
					}
					else
					{
						this.OutputBox.AppendText ( "\n");
						this.OutputBox.AppendText ("Field Decode Error!!!\n");
						this.OutputBox.AppendText ( "Record:" + currentDefinition.Name +  " Field: " +  currentField.ToString () + "Protocol:" + Record.Fields [ActiveFields].Name);
						this.OutputBox.AppendText ( "\n");
						this.OutputBox.AppendText ( ex.ToString() );
						this.OutputBox.AppendText ( "___________________________________________________________________________________________________________________\n");
					}
				}
				if(sinceUpdate >= updateInterval)
				{
					sinceUpdate = 0L;
					statusBar.Panels [1].Text = "Read: " + Counters.Read.ToString();
					statusBar.Panels [2].Text = "Selected: " + Counters.Selected.ToString();
					progressBar.Value = (int) (position / 2048L);
					progressBar.Refresh();
				}
			} while(!(RecordMatches() | StopRequested) && (!atEnd && (end == 0 || Counters.Read <= end)));
			statusBar.Panels [0].Text = "Complete";
			statusBar.Panels [1].Text = Counters.Read.ToString();
			statusBar.Panels [2].Text = Counters.Selected.ToString();
			progressBar.Value = (int) (position / 2048L);
			return atEnd;
		}
		/// <summary>
		/// Reads the counter from the database file on disk, not from the memory image.
		/// BinaryReader reads it least significant byte first, the order SaveNextFreeField writes.
		/// A stored 0 becomes 1, so block 0, which holds the counter, is never handed out.
		/// </summary>
		public void LoadNextFreeField()
		{
			FileStream fileStream = new FileStream(Application.StartupPath + "\\fields.db1", FileMode.Open, FileAccess.ReadWrite);
			BinaryReader binaryReader = new BinaryReader(fileStream);
			fileStream.Seek(0L, SeekOrigin.Begin);
			NextFreeField = binaryReader.ReadInt32();
			if(NextFreeField == 0)
			{
				NextFreeField = 1;
			}
			fileStream.Close();
		}
		/// <summary>
		/// Writes the counter into bytes 0 to 3 of the field image, least significant byte first:
		/// 300 is written as 2C 01 00 00. It reaches the disk only when SaveDatabases runs.
		/// </summary>
		public void SaveNextFreeField()
		{
			fieldsMemory.Seek(0L, SeekOrigin.Begin);
			fieldsMemory.WriteByte((byte) (NextFreeField & 255));
			fieldsMemory.WriteByte((byte) (NextFreeField >> 8 & 255));
			fieldsMemory.WriteByte((byte) (NextFreeField >> 16 & 255));
			fieldsMemory.WriteByte((byte) (NextFreeField >> 24 & 255));
		}

		/// <summary>
		/// Same layout as SaveNextFreeField, but writes the given value and leaves NextFreeField
		/// unchanged.
		/// </summary>
		public void WriteNextFreeField(int next)
		{
			fieldsMemory.Seek(0L, SeekOrigin.Begin);
			fieldsMemory.WriteByte((byte) (next & 255));
			fieldsMemory.WriteByte((byte) (next >> 8 & 255));
			fieldsMemory.WriteByte((byte) (next >> 16 & 255));
			fieldsMemory.WriteByte((byte) (next >> 24 & 255));
		}
		/// <summary>
		/// The data reader shares the capture stream with the sequential reader, so a seek in
		/// ReadDataRecord also moves that stream's position.
		/// </summary>
		public void AttachDataFile(FileStream stream)
		{
			DataFile = stream;
			dataReader = new BinaryReader(DataFile);
		}
		// clears protocol read up
		public void ClearFieldValues()
		{
			// Names, values, sizes and hex flags of all eight layers are reset. ValueText and
			// HexText are left for the callers that rebuild them.
			for(int i = 0; i < FieldCount; i++)
			{
				Record.Fields [i].Value = 0;
				Record.Fields [i].Name = "";
				Record.Fields [i].Size = 0;
				Record.Fields [i].IsHex = false;
				for(int j = 0; j < 6; j++)
				{
					Record.Fields [i].Parts [j] = 0;
					Record.Fields [i].Extras [j] = 0;
				}
			}
		}
		/// <summary>
		/// With no criteria, every record matches. Otherwise the layer chain must pass
		/// MatchesProtocols and the field values must pass MatchesConditions.
		/// </summary>
		public bool RecordMatches()
		{
			if(MatchCount == 0)
			{
				return true;
			}
			if(!MatchesProtocols())
			{
				return false;
			}
			if(!MatchesConditions())
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// A criterion row passes in three cases. The names can equal the record's layer by layer
		/// up to and including a column flagged IsMatch. They can equal up to a column where both
		/// names are empty. Or all eight columns can match. The first passing row accepts. Example:
		/// row A, B, empty against record A, B, empty passes at column 2; against record A, C it
		/// fails at column 1.
		/// </summary>
		private bool MatchesProtocols()
		{
			for(int i = 0; i < MatchCount; i++)
			{
				bool matched = true;
				for(int j = 0; j < Record.Fields.Length; j++)
				{
					if(Record.Fields [j].Name != MatchTable [i, j].Field.Name)
					{
						matched = false;
						break;
					}
					if(MatchTable [i, j].IsMatch)
					{
						return true;
					}
					if(Record.Fields [j].Name.Length == 0 && MatchTable [i, j].Field.Name.Length == 0)
					{
						return true;
					}
				}
				if(matched)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// A condition applies when its key name equals an active layer's name. A single-value
		/// condition then decides at once by Kind: 0 compares unsigned, 1 signed, and 2, 5, 6 and 7
		/// compare text. A range condition of kind 0 or 1 decides at once and needs every one of
		/// its TermCount values inside the inclusive limits. A range condition of any other kind is
		/// passed over. When no condition decides, the record passes.
		/// </summary>
		private bool MatchesConditions()
		{
			for(int i = 0; i < IndexCount; i++)
			{
				for(int j = 0; j < ActiveFields; j++)
				{
					if(Record.Fields [j].Name == ByteStrings.ReadText(FieldIndexTable.Entries [i].KeyBytes))
					{
						currentCondition = FieldIndexTable.Entries [i];
						// The condition's path leads from that layer's definition down through
						// nested sub-protocols to the field to test.
						FindField(ref conditionField, Protocols [j].Definition, 0, currentCondition.StartIndex, currentCondition.Path);
						if(currentCondition.IsRange == false)
						{
							if(currentCondition.Kind == 0 && conditionField.Values [0] == currentCondition.MinLimits [0])
							{
								return true;
							}
							if(currentCondition.Kind == 1 && conditionField.SignedValues [0] == currentCondition.MinValues [0])
							{
								return true;
							}
							if((currentCondition.Kind == 2 || currentCondition.Kind == 5 || currentCondition.Kind == 6 || currentCondition.Kind == 7) && conditionField.Texts [0].ToString() == currentCondition.MinText)
							{
								return true;
							}
							return false;
						}
						else
						{
							if(currentCondition.Kind == 0)
							{
								int term = 0;
								// Example: TermCount 2 with limits [1,10] and [0,5] passes values
								// 4 and 5, but fails 4 and 6.
								while(term < currentCondition.TermCount)
								{
									if(conditionField.Values [term] < currentCondition.MinLimits [term] || conditionField.Values [term] > currentCondition.MaxLimits [term])
									{
										return false;
									}
									term++;
								}
								return true;
							}
							if(currentCondition.Kind == 1)
							{
								int term = 0;
								while(term < currentCondition.TermCount)
								{
									if(conditionField.SignedValues [term] < currentCondition.MinValues [term] || conditionField.SignedValues [term] > currentCondition.MaxValues [term])
									{
										return false;
									}
									term++;
								}
								return true;
							}
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Follows path one level per call: entries 0 to target - 1 pick nested sub-protocols and
		/// path[target] picks the field. With target 1 and path {3, 2} it returns
		/// definition.SubProtocols[3].Fields[2]. With target 0 it returns
		/// definition.Fields[path[0]].
		/// </summary>
		private void FindField(ref FieldDefinition field, ProtocolDefinition definition, int depth, int target, int[] path)
		{
			if(depth == target)
			{
				field = definition.Fields [path [depth]];
				return;
			}
			FindField(ref field, definition.SubProtocols [path [depth]], depth + 1, target, path);
		}
		/// <summary>
		/// Turns a 0x or 0X hex literal into decimal text that int.Parse can read, so 0x1F becomes
		/// 31. Other text is returned unchanged.
		/// </summary>
		private string ToDecimalText(string text)
		{
			if(text.StartsWith("0x") || text.StartsWith("0X"))
			{
				return int.Parse(text.Substring(2), NumberStyles.HexNumber).ToString();
			}
			return text;
		}
		/// <summary>
		/// Every rule must hold. The record's layer names must equal the rule's names for layers 0
		/// to LastField. Kind letters add tests on the last layer: s compares the value text, d the
		/// hex text, and p the name of the following layer. A nonzero PatternLength also requires
		/// the pattern somewhere in the record body.
		/// </summary>
		public bool PassesFilters()
		{
			if(NoRules)
			{
				return true;
			}
			for(int i = 0; i < RuleCount; i++)
			{
				for(int j = 0; j <= ProtocolRules [i].LastField; j++)
				{
					if(ProtocolRules [i].Fields [j].Name != Record.Fields [j].Name)
					{
						return false;
					}
				}
				if(ProtocolRules [i].PrimaryKind == 's' || ProtocolRules [i].SecondaryKind == 's')
				{
					if(ProtocolRules [i].Fields [ProtocolRules [i].LastField].ValueText != Record.Fields [ProtocolRules [i].LastField].ValueText.ToString())
					{
						return false;
					}
				}
				if(ProtocolRules [i].PrimaryKind == 'd' || ProtocolRules [i].SecondaryKind == 'd')
				{
					if(ProtocolRules [i].Fields [ProtocolRules [i].LastField].HexText != Record.Fields [ProtocolRules [i].LastField].HexText.ToString())
					{
						return false;
					}
				}
				if(ProtocolRules [i].PrimaryKind == 'p' || ProtocolRules [i].SecondaryKind == 'p')
				{
					if(ProtocolRules [i].Fields [ProtocolRules [i].LastField + 1].Name != Record.Fields [ProtocolRules [i].LastField + 1].Name)
					{
						return false;
					}
				}
			}
			if(PatternLength > 0)
			{
				bool found = false;
		        // The body is reread from DataOffset, so LoadRecordIndex must already have set it
		        // for this record.
		        ReadDataRecord();
				// Tries every start where the pattern fits: a 60-byte record and a 4-byte pattern
				// give starts 0 to 56. When the pattern is longer than the record the bound is
				// negative, so nothing is found.
				for(int start = 0; start <= Record.Info.Length - PatternLength; start++)
				{
					found = true;
					for(int k = 0; k < PatternLength; k++)
					{
						if(RecordData [start + k] != PatternBytes [k])
						{
							found = false;
						}
					}
					if(found)
					{
						return found;
					}
				}
				return found;
			}
			return true;
		}
		/// <summary>
		/// Appends one fixed 135-byte ph0 entry: the 8-byte body offset, the 16-byte header, the
		/// layer count, two 51-byte layer slots and an 8-byte ph1 offset. Each slot holds the
		/// 2-byte value, 14 name bytes, the size, eight 2-byte parts, eight 2-byte extras, the hex
		/// flag and the separator. Layers from index 2 on go to ph1 in the same 51-byte form. The
		/// entry therefore stays fixed-size, and LoadRecordIndex can seek to index times 135.
		/// </summary>
		public void WriteRecordIndex(long position)
		{
			try
			{
				indexWriter.Write(position);
				indexWriter.Write(Record.Header, 0, 16);
				indexWriter.Write((byte) ActiveFields);
				for(int i = 0; i < 2; i++)
				{
					indexWriter.Write(Record.Fields [i].Value);
					for(int j = 0; j < 14; j++)
					{
						if(Record.Fields [i].Name.Length > j)
						{
							// Names are cut to 14 characters or padded with zero bytes, and each
							// character is narrowed to one byte.
							indexWriter.Write((byte) Record.Fields [i].Name [j]);
						}
						else
						{
							indexWriter.Write((byte) 0);
						}
					}
					indexWriter.Write(Record.Fields [i].Size);
					indexWriter.Write(Record.Fields [i].Parts [0]);
					indexWriter.Write(Record.Fields [i].Parts [1]);
					indexWriter.Write(Record.Fields [i].Parts [2]);
					indexWriter.Write(Record.Fields [i].Parts [3]);
					indexWriter.Write(Record.Fields [i].Parts [4]);
					indexWriter.Write(Record.Fields [i].Parts [5]);
					indexWriter.Write(Record.Fields [i].Parts [6]);
					indexWriter.Write(Record.Fields [i].Parts [7]);
					indexWriter.Write(Record.Fields [i].Extras [0]);
					indexWriter.Write(Record.Fields [i].Extras [1]);
					indexWriter.Write(Record.Fields [i].Extras [2]);
					indexWriter.Write(Record.Fields [i].Extras [3]);
					indexWriter.Write(Record.Fields [i].Extras [4]);
					indexWriter.Write(Record.Fields [i].Extras [5]);
					indexWriter.Write(Record.Fields [i].Extras [6]);
					indexWriter.Write(Record.Fields [i].Extras [7]);
					if(Record.Fields [i].IsHex)
					{
						indexWriter.Write((byte) 1);
					}
					else
					{
						indexWriter.Write((byte) 0);
					}
					indexWriter.Write(Record.Fields [i].Separator);
				}
				// -1 marks an entry with no extra layers.
				if(ActiveFields <= 2)
				{
					indexWriter.Write(-1L);
				}
				else
				{
					// ph1 offset of this record's first extra layer. With 4 layers, two slots of
					// 51 bytes are appended and ExtendedOffset advances by 102.
					indexWriter.Write(ExtendedOffset);
					for(int i = 2; i < ActiveFields; i++)
					{
						ExtendedOffset += 51L;
						fieldWriter.Write(Record.Fields [i].Value);
						for(int j = 0; j < 14; j++)
						{
							if(Record.Fields [i].Name.Length > j)
							{
								fieldWriter.Write((byte) Record.Fields [i].Name [j]);
							}
							else
							{
								fieldWriter.Write((byte) 0);
							}
						}
						fieldWriter.Write(Record.Fields [i].Size);
						fieldWriter.Write(Record.Fields [i].Parts [0]);
						fieldWriter.Write(Record.Fields [i].Parts [1]);
						fieldWriter.Write(Record.Fields [i].Parts [2]);
						fieldWriter.Write(Record.Fields [i].Parts [3]);
						fieldWriter.Write(Record.Fields [i].Parts [4]);
						fieldWriter.Write(Record.Fields [i].Parts [5]);
						fieldWriter.Write(Record.Fields [i].Parts [6]);
						fieldWriter.Write(Record.Fields [i].Parts [7]);
						fieldWriter.Write(Record.Fields [i].Extras [0]);
						fieldWriter.Write(Record.Fields [i].Extras [1]);
						fieldWriter.Write(Record.Fields [i].Extras [2]);
						fieldWriter.Write(Record.Fields [i].Extras [3]);
						fieldWriter.Write(Record.Fields [i].Extras [4]);
						fieldWriter.Write(Record.Fields [i].Extras [5]);
						fieldWriter.Write(Record.Fields [i].Extras [6]);
						fieldWriter.Write(Record.Fields [i].Extras [7]);
						if(Record.Fields [i].IsHex)
						{
							fieldWriter.Write((byte) 1);
						}
						else
						{
							fieldWriter.Write((byte) 0);
						}
						fieldWriter.Write(Record.Fields [i].Separator);
					}
				}
				WrittenCount++;
				// Flushing after each entry lets the separate reader handles see it at once.
				indexWriter.Flush();
				fieldWriter.Flush();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		/// <summary>
		/// Rereads the indexed record's body from the capture file at DataOffset, capped by
		/// ReadableLength like the first read.
		/// </summary>
		public void ReadDataRecord()
		{
			DataFile.Seek(DataOffset, SeekOrigin.Begin);
			RecordData = dataReader.ReadBytes(ReadableLength(DataFile));
		}
		/// <summary>
		/// Returns the record length or the bytes left in the stream, whichever is smaller, and
		/// never less than 0. Length 1500 with 900 bytes left gives 900.
		/// </summary>
		private int ReadableLength(Stream stream)
		{
			long remaining = Math.Max(0L, stream.Length - stream.Position);
			return (int) Math.Min((long) Record.Info.Length, remaining);
		}

		/// <summary>
		/// Reloads entry index from ph0 into Record: the header as seconds, fraction, length and
		/// reserved, then the layers. It then rebuilds ValueText and HexText for every layer.
		/// Returns false past the last entry or on any other error.
		/// </summary>
		public bool LoadRecordIndex(int index)
		{
			bool result;
			try
			{
				// Entries are 135 bytes long, so entry 3 starts at byte 405.
				indexReader.BaseStream.Seek(index * 135, SeekOrigin.Begin);
				ClearFieldValues();
				DataOffset = indexReader.ReadInt64();
				Record.Info.Seconds = indexReader.ReadUInt32();
				Record.Info.Fraction = indexReader.ReadUInt32();
				Record.Info.Length = indexReader.ReadUInt32();
				Record.Info.Reserved = indexReader.ReadUInt32();
				ActiveFields = indexReader.ReadByte();
				for(int i = 0 ; i < 2; ++i)
				{	
					Record.Fields [i].Value = indexReader.ReadUInt16();
					indexReader.Read(nameBuffer, 0, 14);
					Record.Fields [i].Name = ByteStrings.ReadText(nameBuffer);
					if(Record.Fields [i].Name.Length == 0)
					{
						// 51 - 2 - 14 = 35 bytes remain in the slot, and skipping them keeps the
						// reader aligned on the next slot.
						indexReader.ReadBytes(35); // the rest of the unused field: size, parts, extras, hex flag, separator
						continue;
					}
					Record.Fields [i].Size = indexReader.ReadByte();
					for(int i2 = 0 ; i2 < 8; i2++)
					{
						Record.Fields [i].Parts [i2] = indexReader.ReadUInt16();
					}
					for(int i2 = 0 ; i2 < 8; i2++)
					{
						Record.Fields [i].Extras [i2] = indexReader.ReadUInt16();
					}
					if(indexReader.ReadByte() == 1)
					{
						Record.Fields [i].IsHex = true;
					}
					else
					{
						Record.Fields [i].IsHex = false;
					}
					Record.Fields [i].Separator = indexReader.ReadByte();
				}
				
				// -1 means no extra layers. Otherwise the extra layers are read from ph1 starting
				// at this offset, until ActiveFields is reached or a name is empty.
				long fieldOffset = indexReader.ReadInt64();
				if(fieldOffset >= 0L)
				{
					fieldReader.BaseStream.Seek(fieldOffset, SeekOrigin.Begin);
					for(int i = 2 ; i < ActiveFields; ++i)
					{
						Record.Fields [i].Value = fieldReader.ReadUInt16();
						fieldReader.Read(nameBuffer, 0, 14);
						Record.Fields [i].Name = ByteStrings.ReadText(nameBuffer);
						if(Record.Fields [i].Name.Length == 0)
							break;
						Record.Fields [i].Size = fieldReader.ReadByte();
						for(int i2 = 0 ; i2 < 8; i2++)
						{
							Record.Fields [i].Parts [i2] = fieldReader.ReadUInt16();
						}
						for(int i2 = 0 ; i2 < 8; i2++)
						{
							Record.Fields [i].Extras [i2] = fieldReader.ReadUInt16();
						}
						if(fieldReader.ReadByte() == 1)
						{
							Record.Fields [i].IsHex = true;
						}
						else
						{
							Record.Fields [i].IsHex = false;
						}
						Record.Fields [i].Separator = fieldReader.ReadByte();
					}
				}
				// Values are joined with the separator, in hex when IsHex is set. Size 4 with
				// parts 10, 0, 0, 7 and separator '.' gives 10.0.0.7. Size 2 with parts 10 and 255
				// in hex with ':' gives 0A:FF. Size 0 leaves both texts empty.
				for(int i = 0; i < FieldCount; ++i)
				{
					Record.Fields [i].ValueText.Length = 0;
					Record.Fields [i].HexText.Length = 0;
					for(int ix = 0; ix < Record.Fields [i].Size - 1; ix++)
					{
						if (Record.Fields [i].IsHex == true)
						{
							Record.Fields [i].ValueText.Append(Record.Fields [i].Parts [ix].ToString("X2") + (char) Record.Fields [i].Separator);
							Record.Fields [i].HexText.Append(Record.Fields [i].Extras [ix].ToString("X2") + (char) Record.Fields [i].Separator);
						}
						else
						{
							Record.Fields [i].ValueText.Append(Record.Fields [i].Parts [ix].ToString() + (char) Record.Fields [i].Separator);
							Record.Fields [i].HexText.Append(Record.Fields [i].Extras [ix].ToString() + (char) Record.Fields [i].Separator);
						}
					}
					if(Record.Fields [i].Size > 0)
					{
						if(Record.Fields [i].IsHex)
						{
							Record.Fields [i].ValueText.Append(Record.Fields [i].Parts [Record.Fields [i].Size - 1].ToString("X2"));
							Record.Fields [i].HexText.Append(Record.Fields [i].Extras [Record.Fields [i].Size - 1].ToString("X2"));
						}
						else
						{
							Record.Fields [i].ValueText.Append(Record.Fields [i].Parts [Record.Fields [i].Size - 1].ToString());
							Record.Fields [i].HexText.Append(Record.Fields [i].Extras [Record.Fields [i].Size - 1].ToString());
						}
					}
				}
				result = true;
			}
			catch(EndOfStreamException)
			{
				result = false;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Decodes the current record from offset 0. It starts with the layer named by ProtocolName
		/// and follows links through DecodeNextProtocol. With enqueue set, Records is replaced by a
		/// new queue that starts with the two header records, and each decoded field is queued for
		/// BuildTree.
		/// </summary>
		public void StartRecordDecode(bool enqueue)
		{
			if(enqueue)
			{
				Records = new Queue();
				AddHeaderRecords();
			}
			ActiveFields = 0;
			ReadOffset = 0;
			recordStart = 0;
			// At first the whole record is readable. A length of 0 gives -1, so DecodeNextProtocol
			// reads nothing.
			LastRecordIndex = (int) Record.Info.Length - 1;
			ClearFieldValues();
			Record.Fields [0].Name = ProtocolName;
			ProtocolReference reference = new ProtocolReference(1);
			reference.Name = ProtocolName;
			LoadProtocolEntry(ref Protocols [0], reference);
			Protocols [0].StartPos = 0;
			DecodeNextProtocol(enqueue);
			// Turns the index of the last decoded layer into a layer count for the matching,
			// indexing and caching code.
			ActiveFields++;
		}
		/// <summary>
		/// Decodes the layer at ActiveFields, then looks for the next layer. A nonzero selector
		/// value is looked up as layer name plus value; a zero value makes it try signature
		/// children instead. A found child is loaded into the next slot and decoded by recursion,
		/// so the chain grows until no link applies or the bytes run out. When a nonzero value has
		/// no link, the next slot is named ? plus layer name plus value and left undecoded.
		/// </summary>
		private void DecodeNextProtocol(bool enqueue)
		{
			protocolKey.Length = 0;
			alternateKey.Length = 0;
			Record.Fields [ActiveFields].Value = 0;
			if(ReadOffset > LastRecordIndex)
			{
				return;
			}
			Record.Fields [ActiveFields].Position = ReadOffset;
			DecodeProtocol(Protocols [ActiveFields], enqueue);
			Record.Fields [ActiveFields].ValueText.Length = 0;
			Record.Fields [ActiveFields].HexText.Length = 0;
			if(Record.Fields [ActiveFields].Value != 0)
			{
				// For the two IP names, both candidate values are kept: one keys first and the
				// other becomes the alternate. Parts 5000 and Extras 80 give the key TCP80 and the
				// alternate TCP5000 with the default names. A nonzero Parts below a nonzero Extras
				// keys first, and Parts 0 always defers to Extras.
				if(Record.Fields [ActiveFields].Name == IpTypeName || Record.Fields [ActiveFields].Name == IpAltName)
				{
					if(Record.Fields [ActiveFields].Parts [0] > 0 && (Record.Fields [ActiveFields].Parts [0] < Record.Fields [ActiveFields].Extras [0] || Record.Fields [ActiveFields].Extras [0] == 0))
					{
						Record.Fields [ActiveFields].Value = Record.Fields [ActiveFields].Parts [0];
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append(Record.Fields [ActiveFields].Value.ToString());
						alternateKey.Append(Record.Fields [ActiveFields].Name);
						alternateKey.Append(Record.Fields [ActiveFields].Extras [0].ToString());
					}
					else
					{
						Record.Fields [ActiveFields].Value = Record.Fields [ActiveFields].Extras [0];
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append(Record.Fields [ActiveFields].Value.ToString());
						alternateKey.Append(Record.Fields [ActiveFields].Name);
						alternateKey.Append(Record.Fields [ActiveFields].Parts [0].ToString());
					}
				}
				else if(Record.Fields [ActiveFields].Name == LinkType1Name && Record.Fields [ActiveFields].Value < 1536)
				{
					// Below 1536 the value keys with a fixed suffix. Record bytes 14 and 15 both
					// being 255 choose suffix 2; anything else chooses suffix 1.
					if(RecordData [14] == 255 && RecordData [15] == 255)
					{
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("2");
					}
					else
					{
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("1");
					}
				}
				else if(Record.Fields [ActiveFields].Name == PppTypeName && Record.Fields [ActiveFields].Value == 32923)
				{
					// For type value 32923, record byte 19 picks suffix 1 when it is 248, and
					// suffix 2 otherwise.
					if(RecordData [19] == 248)
					{
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("1");
					}
					else
					{
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("2");
					}
				}
				else
				{
					protocolKey.Append(Record.Fields [ActiveFields].Name);
					protocolKey.Append(Record.Fields [ActiveFields].Value.ToString());
				}
				// A direct key hit moves ActiveFields to the next slot, loads the linked entry
				// there, names the slot after it and recurses. Layer UDP with value 1234 looks up
				// the key UDP1234.
				if(protocolLinks.ContainsKey(protocolKey.ToString()))
				{
					ActiveFields++;
					LoadProtocolEntry(ref Protocols [ActiveFields], (ProtocolReference) protocolLinks [protocolKey.ToString()]);
					Protocols [ActiveFields].StartPos = ReadOffset;
					if(ActiveFields > 7)
					{
						return;
					}
					Record.Fields [ActiveFields].Name = Protocols [ActiveFields].Name;
					DecodeNextProtocol(enqueue);
				}
				else
				{
					// When the alternate value is the one that links, it becomes this layer's
					// value before the chain moves on.
					if(protocolLinks.ContainsKey(alternateKey.ToString()))
					{
						Record.Fields [ActiveFields].Value = Record.Fields [ActiveFields].Extras [0];
						ActiveFields++;
						LoadProtocolEntry(ref Protocols [ActiveFields], (ProtocolReference) protocolLinks [alternateKey.ToString()]);
						Protocols [ActiveFields].StartPos = ReadOffset;
						if(ActiveFields > 7)
						{
							return;
						}
						Record.Fields [ActiveFields].Name = Protocols [ActiveFields].Name;
						DecodeNextProtocol(enqueue);
					}
					else
					{
						// Layer UDP with value 1234 gives ?UDP1234. A hex layer with value 0x1A
						// gives ?UDP0X1A. ProtocolEntry.Open never loads a name starting with ?.
						unknownName.Length = 0;
						unknownName.Append("?");
						unknownName.Append(Record.Fields [ActiveFields].Name);
						if(Record.Fields [ActiveFields].IsHex)
						{
							unknownName.Append("0X");
							unknownName.Append(Record.Fields [ActiveFields].Value.ToString("X2"));
						}
						else
						{
							unknownName.Append(Record.Fields [ActiveFields].Value.ToString());
						}
						ActiveFields++;
						Record.Fields [ActiveFields].Name = unknownName.ToString();
						Record.Fields [ActiveFields].Value = 0;
					}
				}
			}
			else
			{
				// Signatures are at most six bytes, and they are tried only while at least eight
				// bytes remain from ReadOffset.
				if(ReadOffset <= LastRecordIndex - 7)
				{
					int signatureIndex = 0;
					bool exhausted = true;
					bool matched = false;
					// Keys name?0, name?1 and so on are tried in order. The first candidate whose
					// signature equals the bytes at ReadOffset becomes the next layer, and the
					// search ends at the first missing key. A SignatureLength of 0 matches any
					// bytes.
					do
					{
						protocolKey.Length = 0;
						protocolKey.Append(Record.Fields [ActiveFields].Name);
						protocolKey.Append("?");
						protocolKey.Append(signatureIndex.ToString());
						if(protocolLinks.ContainsKey(protocolKey.ToString()))
						{
							exhausted = false;
							// The candidate is loaded into the scratch entry first, so a failed
							// test leaves Protocols untouched.
							LoadProtocolEntry(ref candidateEntry, (ProtocolReference) protocolLinks [protocolKey.ToString()]);
							matched = true;
							for(int i = 0; i < candidateEntry.SignatureLength; i++)
							{
								if(RecordData [ReadOffset + i] != candidateEntry.Signature [i])
								{
									matched = false;
								}
							}
							if(matched)
							{
								ActiveFields++;
								LoadProtocolEntry(ref Protocols [ActiveFields], (ProtocolReference) protocolLinks [protocolKey.ToString()]);
								Protocols [ActiveFields].StartPos = ReadOffset;
								if(ActiveFields > 7)
								{
									break;
								}
								Record.Fields [ActiveFields].Name = Protocols [ActiveFields].Name;
								DecodeNextProtocol(enqueue);
							}
							else
							{
								signatureIndex++;
							}
						}
						else
						{
							exhausted = true;
						}
					} while(!exhausted && !matched);
				}
			}
		}

		/// <summary>
		/// Copies the three database files into memory once per process, then builds the link table
		/// and reads the next free field block. Each file must hold its full size: 4000 × 256 bytes
		/// of protocols, 8000 × 256 of records and 4000 × 128 of fields. A shorter file gives a
		/// short ReadBytes array, Write then throws, and the catch reports the error and clears
		/// IsLoaded.
		/// </summary>
		public void LoadDatabases()
		{
			try
			{
				if(IsLoaded)
				{
					return;
				}
				// Set before loading, so another call made during or after the load returns at
				// once.
				IsLoaded = true;
				protocolsMemory = new MemoryStream();
				recordsMemory = new MemoryStream();
				fieldsMemory = new MemoryStream();
				FileStream protocolsFile = new FileStream(Application.StartupPath + "\\protocols.db1", FileMode.Open, FileAccess.Read, FileShare.Read);
				BinaryReader protocolsReader = new BinaryReader(protocolsFile);
				byte[] buffer = new byte[256];
				protocolsMemory.Position = 0L;
				for(int i = 0; i < 4000; i++)
				{
					buffer = protocolsReader.ReadBytes(256);
					protocolsMemory.Write(buffer, 0, 256);
				}
				protocolsReader.Close();
				FileStream recordsFile = new FileStream(Application.StartupPath + "\\records.db1", FileMode.Open, FileAccess.Read, FileShare.Read);
				BinaryReader recordsReader = new BinaryReader(recordsFile);
				recordsMemory.Position = 0L;
				for(int i = 0; i < 8000; i++)
				{
					buffer = recordsReader.ReadBytes(256);
					recordsMemory.Write(buffer, 0, 256);
				}
				recordsReader.Close();
				recordsFile.Close();
				FileStream fieldsFile = new FileStream(Application.StartupPath + "\\fields.db1", FileMode.Open, FileAccess.Read, FileShare.Read);
				BinaryReader fieldsReader = new BinaryReader(fieldsFile);
				fieldsMemory.Position = 0L;
				for(int i = 0; i < 4000; i++)
				{
					buffer = fieldsReader.ReadBytes(128);
					fieldsMemory.Write(buffer, 0, 128);
				}
				fieldsReader.Close();
				fieldsFile.Close();
				LoadProtocolLinks();
				LoadNextFreeField();
			}
			catch(Exception ex)
			{
				IsLoaded = false;
				MessageBox.Show(ex.ToString());
			}
		}
		/// <summary>
		/// Writes each memory image over its file from byte 0. FileMode.Open means the files must
		/// already exist.
		/// </summary>
		public void SaveDatabases()
		{
			FileStream protocolsFile = new FileStream(Application.StartupPath + "\\protocols.db1", FileMode.Open, FileAccess.ReadWrite);
			protocolsMemory.WriteTo(protocolsFile);
			protocolsFile.Close();
			FileStream recordsFile = new FileStream(Application.StartupPath + "\\records.db1", FileMode.Open, FileAccess.ReadWrite);
			recordsMemory.WriteTo(recordsFile);
			recordsFile.Close();
			FileStream fieldsFile = new FileStream(Application.StartupPath + "\\fields.db1", FileMode.Open, FileAccess.ReadWrite);
			fieldsMemory.WriteTo(fieldsFile);
			fieldsFile.Close();
		}
		/// <summary>
		/// When no count is given, actions 5 and 6 take the definition's LongSize and actions 9 and
		/// 10 take its ShortSize. A nonzero count changes nothing.
		/// </summary>
		private void ApplyDefaultCount(ref ProtocolDefinition definition, int index, int count)
		{
			if(count == 0 && definition.Fields [index].Action == 5)
			{
				definition.Fields [index].Count = definition.LongSize;
			}
			if(count == 0 && definition.Fields [index].Action == 6)
			{
				definition.Fields [index].Count = definition.LongSize;
			}
			if(count == 0 && definition.Fields [index].Action == 9)
			{
				definition.Fields [index].Count = definition.ShortSize;
				return;
			}
			if(count == 0 && definition.Fields [index].Action == 10)
			{
				definition.Fields [index].Count = definition.ShortSize;
			}
		}
		/// <summary>
		/// Applies a just-read value to the decoding state in three parts. pass 0 runs all three, 1
		/// skips the SubType part, 2 runs only the SubType part, and above 2 nothing runs. The
		/// first part copies the value into the layer's selector when the field is Present. The
		/// SubType part sets sizes, counts, selections or repeats of other fields. The Action part
		/// sets record values, limits and byte counts.
		/// </summary>
		private void StoreFieldValue(ref ProtocolDefinition definition, int index, int value, int count, int pass)
		{
			// used to store values of variables of type 
			// length (they are used later to parse packets)
			if(pass > 2)
			{
				return;
			}
			// A Present field's value becomes the layer's selector, shown in hex when Display is
			// 1. DecodeNextProtocol builds the next-layer key from it.
			if(pass != 2 && definition.Fields [index].Present)
			{
				if(definition.Fields [index].Display == 1)
				{
					Record.Fields [ActiveFields].IsHex = true;
				}
				Record.Fields [ActiveFields].Value = (ushort) value;
			}
			if(pass != 1)
			{
				switch(definition.Fields [index].SubType)
				{
					case 1 :
						// Targets run from StartIndex to EndIndex. Repeat 1 visits every field
						// between them; any other Repeat visits only the two ends. StartIndex 4
						// and EndIndex 7 give fields 4 to 7 with Repeat 1, and fields 4 and 7
						// otherwise; equal ends give one field.
						if(definition.Fields [index].EndIndex < definition.Fields [index].StartIndex)
						{
							definition.Fields [index].EndIndex = definition.Fields [index].StartIndex;
						}
						int sizeStep;
						if(definition.Fields [index].Repeat == 1)
						{
							sizeStep = 1;
						}
						else
						{
							sizeStep = definition.Fields [index].EndIndex - definition.Fields [index].StartIndex;
						}
						if(sizeStep == 0)
						{
							sizeStep = 1;
						}
						// The size is capped at the bytes left in the record: LastRecordIndex 99
						// and ReadOffset 90 allow at most 10.
						int size = value;
						if(size > 1 + LastRecordIndex - ReadOffset)
						{
							size = 1 + LastRecordIndex - ReadOffset;
						}
						for(int i = definition.Fields [index].StartIndex; i <= definition.Fields [index].EndIndex; i += sizeStep)
						{
							definition.Fields [i].Size = size;
							// A nested structure field also fixes its sub-protocol's length, which
							// DecodeFields turns into that sub-protocol's EndOffset.
							if(definition.Fields [i].FieldType == 4)
							{
								definition.SubProtocols [i].FixedLength = size;
							}
						}
						break;
					// Same target walk and cap as case 1, but it sets Count, the number of values
					// each target reads.
					case 2 :
						if(definition.Fields [index].EndIndex < definition.Fields [index].StartIndex)
						{
							definition.Fields [index].EndIndex = definition.Fields [index].StartIndex;
						}
						int countStep;
						if(definition.Fields [index].Repeat == 1)
						{
							countStep = 1;
						}
						else
						{
							countStep = definition.Fields [index].EndIndex - definition.Fields [index].StartIndex;
						}
						if(countStep == 0)
						{
							countStep = 1;
						}
						int newCount = value;
						if(newCount > 1 + LastRecordIndex - ReadOffset)
						{
							newCount = 1 + LastRecordIndex - ReadOffset;
						}
						for(int i = definition.Fields [index].StartIndex; i <= definition.Fields [index].EndIndex; i += countStep)
						{
							definition.Fields [i].Count = newCount;
						}
						break;
					// Case 3 picks which fields decode by setting their Matches flag. For a
					// numeric selector, a target matches when its LowText equals the value, or its
					// HighText does for a nonzero value; LowText may be a 0x literal. If none
					// match, the last target with Mode 7 is turned on as the default. For a text
					// selector, a target matches when the selector's first text agrees with its
					// LowText or HighText over their common length.
					case 3 :
						FieldDefinition selector = definition.Fields [index], candidate = definition.Fields [index];
						int defaultIndex = 0;
						bool matched = false;
						bool hasDefault = false;
						if(definition.Fields [index].EndIndex < definition.Fields [index].StartIndex)
						{
							definition.Fields [index].EndIndex = definition.Fields [index].StartIndex;
						}
						int selectStep;
						if(selector.Repeat == 1)
						{
							selectStep = 1;
						}
						else
						{
							selectStep = selector.EndIndex - selector.StartIndex;
						}
						if(selectStep == 0)
						{
							selectStep = 1;
						}
						if(selector.FieldType <= 1)
						{
							for(int i = selector.StartIndex; i <= selector.EndIndex; i += selectStep)
							{
								definition.Matches [i] = 0;
								candidate = definition.Fields [i];
								if(candidate.Mode == 7)
								{
									hasDefault = true;
									defaultIndex = i;
								}
								int low = int.Parse(ToDecimalText(candidate.LowText));
								int high = 0;
								if(candidate.HighText.Length > 0)
								{
									high = int.Parse(ToDecimalText(candidate.HighText));
								}
								if(low == value || (value != 0 && high == value))
								{
									definition.Matches [i] = 1;
									matched = true;
								}
							}
							if(!matched && hasDefault)
							{
								definition.Matches [defaultIndex] = 1;
							}
						}
						else
						{
							if(selector.FieldType > 1)
							{
								for(int i = selector.StartIndex; i <= selector.EndIndex; i += selectStep)
								{
									definition.Matches [i] = 0;
									candidate = definition.Fields [i];
									if(ByteStrings.PrefixMatches(selector.Texts [0].ToString(), candidate.LowText))
									{
										definition.Matches [i] = 1;
									}
									if(selector.Texts [0].Length > 0 && ByteStrings.PrefixMatches(selector.Texts [0].ToString(), candidate.HighText))
									{
										definition.Matches [i] = 1;
									}
								}
							}
						}
						break;
					// Sets the repeat count of the StartIndex field, and of the EndIndex field
					// when that is nonzero. A zero Count on either is raised to 1, so each repeat
					// reads something.
					case 4 :
						if(definition.Fields [definition.Fields [index].StartIndex].Count == 0)
						{
							definition.Fields [definition.Fields [index].StartIndex].Count = 1;
						}
						definition.Repeats [definition.Fields [index].StartIndex] = value;
						if(definition.Fields [index].EndIndex != 0)
						{
							definition.Repeats [definition.Fields [index].EndIndex] = value;
							if(definition.Fields [definition.Fields [index].EndIndex].Count == 0)
							{
								definition.Fields [definition.Fields [index].EndIndex].Count = 1;
							}
						}
						break;
					// Treats the value as a byte total, so repeats = value / (Size × Count): 24
					// with Size 4 and Count 2 gives 3. A nested target takes the value as its Size
					// instead. A zero Size leaves the repeat count unchanged.
					case 5 :
						if(definition.Fields [definition.Fields [index].StartIndex].FieldType != 4)
						{
							int start = definition.Fields [index].StartIndex;
							if(definition.Fields [start].Size != 0)
							{
								definition.Repeats [start] = value / (definition.Fields [start].Size * definition.Fields [start].Count);
							}
						}
						if(definition.Fields [index].EndIndex != 0 && definition.Fields [definition.Fields [index].EndIndex].FieldType != 4)
						{
							int end = definition.Fields [index].EndIndex;
							if(definition.Fields [end].Size != 0)
							{
								definition.Repeats [end] = value / (definition.Fields [end].Size * definition.Fields [end].Count);
							}
						}
						if(definition.Fields [definition.Fields [index].StartIndex].FieldType == 4)
						{
							definition.Fields [definition.Fields [index].StartIndex].Size = value;
						}
						break;
					// Treats the value as bits and rounds up to whole bytes: 13 gives 2, and 16
					// also gives 2.
					case 6 :
						definition.Fields [definition.Fields [index].StartIndex].Size = value / 8;
						if((value & 7) > 0)
						{
							definition.Fields [definition.Fields [index].StartIndex].Size ++;
						}
						if(definition.Fields [index].EndIndex != 0)
						{
							definition.Fields [definition.Fields [index].EndIndex].Size = value / 8;
							if((value & 7) > 0)
							{
								definition.Fields [definition.Fields [index].EndIndex].Size ++;
							}
						}
						break;
				}
			}
			if(pass != 2)
			{
				switch(definition.Fields [index].Action)
				{
					// Action 1 stores a selector value, in the same way as the Present case above.
					case 1 :
						if(definition.Fields [index].Display == 1)
						{
							Record.Fields [ActiveFields].IsHex = true;
						}
						Record.Fields [ActiveFields].Value = (ushort) value;
						break;
					// Action 2 sets a byte limit, multiplied by Terminator when that is nonzero,
					// and ends the definition there. Value 5, Terminator 4 and DataStart 14 give
					// ByteLimit 20 and EndOffset 33.
					case 2 :
						definition.ByteLimit = value;
						if(definition.Fields [index].Terminator > 0)
						{
							definition.ByteLimit *= definition.Fields [index].Terminator;
						}
						definition.EndOffset = definition.DataStart + definition.ByteLimit - 1;
						break;
					// Action 3 sets a scan length the same way but can only shorten EndOffset. It
					// also moves LastRecordIndex to the scan end, so later layers and checks stop
					// there too.
					case 3 :
						definition.ScanLength = value;
						if(definition.Fields [index].Terminator > 0)
						{
							definition.ScanLength *= definition.Fields [index].Terminator;
						}
						if(definition.EndOffset > definition.DataStart + definition.ScanLength - 1)
						{
							definition.EndOffset = definition.DataStart + definition.ScanLength - 1;
						}
						LastRecordIndex = definition.DataStart + definition.ScanLength - 1;
						if(definition.ScanLength < definition.ByteLimit)
						{
							definition.ByteLimit = definition.ScanLength;
						}
						break;
					// Action 4 ends the definition SubLength bytes after the current read
					// position, not after DataStart.
					case 4 :
						definition.SubLength = value;
						if(definition.Fields [index].Terminator > 0)
						{
							definition.SubLength *= definition.Fields [index].Terminator;
						}
						definition.EndOffset = ReadOffset + definition.SubLength - 1;
						break;
					// Actions 5 and 6 copy the field's values into the layer's Parts or Extras.
					// WriteRecordIndex saves these and LoadRecordIndex turns them back into text;
					// action 5 also takes the first separator character.
					case 5 :
						for(int i = 0; i < definition.Fields [index].Count; i++)
						{
							Record.Fields [ActiveFields].Parts [i] = (ushort) definition.Fields [index].Values [i];
						}
						Record.Fields [ActiveFields].Separator = (byte) definition.Fields [index].Separator [0];
						break;
					case 6 :
						for(int i = 0; i < definition.Fields [index].Count; i++)
						{
							Record.Fields [ActiveFields].Extras [i] = (ushort) definition.Fields [index].Values [i];
						}
						break;
					// Actions 7 and 8 set the sizes that nested sub-protocols inherit in
					// ReadFieldValues.
					case 7 :
						definition.ShortSize = value;
						break;
					case 8 :
						definition.LongSize = value;
						break;
				}
			}
		}
		/// <summary>
		/// Stores value big-endian in the field's Size bytes at ReadOffset and moves past them:
		/// Size 2 and 0x1234 write 12 then 34.
		/// </summary>
		private void WriteValue(ProtocolDefinition definition, int index, long value)
		{
			for(int i = definition.Fields [index].Size - 1; i >= 0; i--)
			{
				RecordData [ReadOffset + i] = (byte) (value & 255L);
				value >>= 8;
			}
			ReadOffset += definition.Fields [index].Size;
		}
		/// <summary>
		/// ORs a bit field into the record bytes at ReadOffset, counting BitOffset from the top
		/// bit. A one-byte field with BitOffset 2, BitLength 3 and value 5 shifts by 3 and ORs in
		/// 0x28. ReadOffset advances only when the field reaches the end of its bytes, so adjacent
		/// bit fields share those bytes.
		/// </summary>
		private void WriteBits(ProtocolDefinition definition, int index, int value)
		{
			byte b;
			int word = 0;
			if(definition.Fields [index].Size == 1)
			{
				b = RecordData [ReadOffset];
				int shift = 8 - definition.Fields [index].BitOffset - definition.Fields [index].BitLength;
				int shifted = value << shift;
				b = (byte) (b | shifted);
				RecordData [ReadOffset] = b;
				if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength == 8)
				{
					ReadOffset++;
				}
			}
			else
			{
				for(int i = 0; i < definition.Fields [index].Size - 1; i++)
				{
					word = (word << 8) + RecordData [ReadOffset + i];
				}
				int bitShift = 8 - definition.Fields [index].BitOffset - definition.Fields [index].BitLength;
				int shifted = value << bitShift;
				word |= shifted;
				for(int i = 0; i < definition.Fields [index].Size - 1; i++)
				{
					int shift = 8 * definition.Fields [index].Size - 8 * i;
					RecordData [ReadOffset + i] = (byte) (word >> shift & 255);
				}
				if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength == 8 * definition.Fields [index].Size)
				{
					ReadOffset = ReadOffset + definition.Fields [index].Size;
				}
			}
		}
		/// <summary>
		/// Decodes one field at ReadOffset if the definition's range is not used up and the field
		/// is selected (Matches is 1), repeating Repeats[index] times. Mode decides the reading: 0
		/// reads Count values; 1, 5 and 8 hand the rest of the definition to DecodeRepeated; 2
		/// cycles through the remaining fields; 3 and 4 read up to a terminator; 6 reads to the
		/// range end; 9 reads one alignment byte. Setting index to 30 stops the caller's field
		/// loop.
		/// </summary>
		public void DecodeField(ProtocolDefinition definition, ref int index, bool enqueue, int depth, int pass)
		{
			int valueCount = 0;
			if(ReadOffset <= definition.EndOffset)
			{
				if(definition.Matches [index] == 1)
				{
					for(int i = 0 ; i < definition.Repeats [index]; ++i)
					{
						if(definition.Fields [index].Mode == 0)
						{
							// Action 5 fields also record how many values the layer carries and
							// whether they are shown in hex, so the index and LoadRecordIndex can
							// rebuild the text.
							if(definition.Fields [index].Action == 5)
							{
								if(definition.Fields [index].Display == 1)
								{
									Record.Fields [ActiveFields].IsHex = true;
								}
								else
								{
									Record.Fields [ActiveFields].IsHex = false;
								}
								Record.Fields [ActiveFields].Size = (byte) definition.Fields [index].Count;
							}
							ReadFieldValues(definition, index, 0, definition.Fields [index].Count, enqueue, false, 0, pass);
							// Structure and linked fields (types 4 and 11) queue their own records
							// inside ReadFieldValues, so they are not queued here.
							if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
							{
								EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
							}
						}
						else
						{
							if(definition.Fields [index].Mode == 1 || definition.Fields [index].Mode == 5 || definition.Fields [index].Mode == 8)
							{
								DecodeRepeated(definition, ref index, 0, depth, definition.EndOffset, enqueue, pass);
								index = 30;
								return;
							}
							if(definition.Fields [index].Mode == 2)
							{
								// Each cycle reads every field from index to 29 that has a nonzero
								// Count. A cycle that reads no bytes ends the loop, so it cannot
								// spin.
								int start = ReadOffset;
								while(ReadOffset <= definition.EndOffset)
								{
									start = ReadOffset;
									for(int j = index; j < 30; j++)
									{
										if(definition.Fields [j].Count > 0)
										{
											ReadFieldValues(definition, j, 0, definition.Fields [j].Count, enqueue, false, 0, pass);
											if(definition.Fields [j].FieldType != 4 && definition.Fields [j].FieldType != 11 && enqueue)
											{
												EnqueueField(definition, j, 0, definition.Fields [j].Count, false, 0);
											}
										}
									}
									if(ReadOffset == start)
									{
										break;
									}
								}
								index = 30;
								return;
							}
							if(definition.Fields [index].Mode == 3)
							{
								// Values are read one at a time until the terminator byte or the
								// range end, growing the arrays with 8 spare slots when needed.
								// The final count replaces Count. The terminator byte is skipped
								// unless the field is Repeating.
								valueCount = 0;
								int start = ReadOffset;
								while(ReadOffset <= definition.EndOffset && RecordData [ReadOffset] != definition.Fields [index].Terminator)
								{
									EnsureCapacity(definition, index, valueCount, 1 + valueCount, 8);
									ReadFieldValues(definition, index, valueCount, 1 + valueCount, enqueue, false, 0, pass);
									valueCount++;
								}
								ValueStart = start;
								definition.Fields [index].Count = valueCount;
								if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
								{
									EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
								}
								if(!definition.Fields [index].Repeating)
								{
									ReadOffset++;
								}
							}
							else
							{
								// Mode 4 reads groups of Count values until the terminator,
								// marking the field Matched when a group ends right on it. It
								// returns at once, so no further repeats run. Its loop stops at
								// EndOffset itself.
								if(definition.Fields [index].Mode == 4)
								{
									valueCount = 0;
									int start = ReadOffset;
									while(ReadOffset < definition.EndOffset && RecordData [ReadOffset] != definition.Fields [index].Terminator)
									{
										start = ReadOffset;
										if(definition.Fields [index].Count > 0)
										{
											ReadFieldValues(definition, index, 0, definition.Fields [index].Count, enqueue, false, 0, pass);
										}
										if(RecordData [ReadOffset] == definition.Fields [index].Terminator)
										{
											definition.Fields [index].Matched = true;
											definition.Fields [index].MatchValue = definition.Fields [index].Terminator;
										}
										if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
										{
											EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
										}
										if(ReadOffset == start)
										{
											break;
										}
									}
									if(!definition.Fields [index].Repeating)
									{
										ReadOffset++;
									}
									return;
								}
								else
								{
									// Mode 6 keeps reading single values until ReadOffset passes
									// the end of the range.
									if(definition.Fields [index].Mode == 6)
									{
										int start = ReadOffset;
										valueCount = 0;
										while(ReadOffset <= definition.EndOffset)
										{
											EnsureCapacity(definition, index, valueCount, 1 + valueCount, 8);
											ReadFieldValues(definition, index, valueCount, 1 + valueCount, enqueue, false, 0, pass);
											valueCount++;
										}
										ValueStart = start;
										definition.Fields [index].Count = valueCount;
										if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
										{
											EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
										}
									}
									else
									{
										// At an odd offset, Mode 9 reads one byte as a one-value
										// field of size 1. At offset 13 it reads byte 13, so a
										// numeric field's next neighbour starts at 14. At an even
										// offset nothing is read.
										if(definition.Fields [index].Mode == 9 && (ReadOffset & 1) == 1)
										{
											definition.Fields [index].Count = 1;
											definition.Fields [index].Size = 1;
											ReadFieldValues(definition, index, 0, definition.Fields [index].Count, enqueue, false, 0, pass);
											if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11 && enqueue)
											{
												EnqueueField(definition, index, 0, definition.Fields [index].Count, false, 0);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// When count exceeds the current length, grows the value, signed value and text arrays
		/// together, keeping old entries and adding extra spare slots with new builders. Length 8,
		/// count 9 and extra 8 give 17 slots, with builders 8 to 16 newly made.
		/// </summary>
		private void EnsureCapacity(ProtocolDefinition definition, int index, int first, int count, int extra)
		{
			int length = definition.Fields [index].Values.Length;
			if(count > length)
			{
				int added = count + extra - length;
				Array old = definition.Fields [index].Values;
				definition.Fields [index].Values = new ulong[count + extra];
				old.CopyTo(definition.Fields [index].Values, 0);
				old = definition.Fields [index].SignedValues;
				definition.Fields [index].SignedValues = new long[count + extra];
				old.CopyTo(definition.Fields [index].SignedValues, 0);
				old = definition.Fields [index].Texts;
				definition.Fields [index].Texts = new StringBuilder[count + extra];
				old.CopyTo(definition.Fields [index].Texts, 0);
				for(int i = length; i < length + added; i++)
				{
					definition.Fields [index].Texts [i] = new StringBuilder();
				}
			}
		}
		/// <summary>
		/// Reads count values of one field from ReadOffset into Values, SignedValues or Texts,
		/// advances ReadOffset, then passes the first numeric value to StoreFieldValue. Nothing
		/// happens when count is 0 or the range is already passed. FieldType chooses the reading: 0
		/// unsigned or bit field, 1 signed accumulation, 2 fixed-size text, 5 zero-terminated text,
		/// 6 length-prefixed text, 7 terminator text, 8 domain-name labels, 9 token, 10 quoted
		/// text, 4 nested structure and 11 linked protocol. Type 3 and unknown types return without
		/// storing.
		/// </summary>
		private void ReadFieldValues(ProtocolDefinition definition, int index, int first, int count, bool enqueue, bool isHeader, int depth, int pass)
		{
			if(count != 0)
			{
				ulong value = 0UL;
				ValueStart = ReadOffset;
				if(ReadOffset <= definition.EndOffset)
				{
					EnsureCapacity(definition, index, first, count, 0);
					fieldSize = definition.Fields [index].Size;
					switch(definition.Fields [index].FieldType)
					{
						case 0 :
							if(definition.Fields [index].BitLength == 0)
							{
								for(int i = first; i < count; i++)
								{
									definition.Fields [index].Values [i] = 0UL;
									// Byte order comes from the current layer's protocol entry.
									// Bytes 01 02 read as 258 with ByteOrder 0 and as 513
									// otherwise.
									if(Protocols [ActiveFields].ByteOrder == 0)
									{
										for(int i2 = 0; i2 < fieldSize; i2++)
										{
											definition.Fields [index].Values [i] = (definition.Fields [index].Values [i] << 8) + RecordData [ReadOffset + i2];
										}
									}
									else
									{
										for(int i3 = fieldSize - 1; i3 >= 0; i3--)
										{
											definition.Fields [index].Values [i] = (definition.Fields [index].Values [i] << 8) + RecordData [ReadOffset + i3];
										}
									}
									ReadOffset += fieldSize;
									if(enqueue)
									{
										definition.Fields [index].Texts [i].Length = 0;
										definition.Fields [index].Texts [i].Append(definition.Fields [index].Values [i].ToString());
									}
								}
								value = definition.Fields [index].Values [0];
							}
							else
							{
								if(definition.Fields [index].BitLength > 0)
								{
									// Encoding 77, the default, counts BitOffset from the most
									// significant bit; any other value counts from the least. For
									// byte 0xB4 with BitOffset 2 and BitLength 3, encoding 77
									// gives 6 and the other encoding gives 5.
									if(definition.Fields [index].Encoding == 77)
									{
										definition.Fields [index].Values [0] = 0UL;
										ulong mask = 0UL;
										if(fieldSize == 1)
										{
											for(int j = 0; j < definition.Fields [index].BitLength; j++)
											{
												mask = (mask << 1) + 1UL;
											}
											int shift = 8 - definition.Fields [index].BitOffset - definition.Fields [index].BitLength;
											mask <<= shift;
											definition.Fields [index].Values [0] = (RecordData [ReadOffset] & mask) >> shift;
											// The offset advances only when the field ends on the
											// byte boundary, so consecutive bit fields read the
											// same byte.
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength == 8)
											{
												ReadOffset++;
											}
										}
										if(fieldSize > 1)
										{
											// Multi-byte bit fields read all Size bytes, then step
											// back one byte when the bits end before bit 16, and
											// one more when they end before bit 8. Size 2 with
											// BitOffset 0 and BitLength 12 reads two bytes and
											// steps back one, so the next bit field continues in
											// the second byte.
											for(int k = 0; k < fieldSize; k++)
											{
												definition.Fields [index].Values [0] = (definition.Fields [index].Values [0] << 8) + RecordData [ReadOffset];
												ReadOffset++;
											}
											for(int l = 0; l < definition.Fields [index].BitLength; l++)
											{
												mask = (mask << 1) + 1UL;
											}
											int shift = 8 * definition.Fields [index].Size - definition.Fields [index].BitOffset - definition.Fields [index].BitLength;
											mask <<= shift;
											definition.Fields [index].Values [0] = ((definition.Fields [index].Values [0] & mask) >> shift);
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength < 16)
											{
												ReadOffset--;
											}
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength < 8)
											{
												ReadOffset--;
											}
										}
										value = definition.Fields [index].Values [0];
										if(enqueue)
										{
											definition.Fields [index].Texts [0].Length = 0;
											definition.Fields [index].Texts [0].Append(value.ToString());
										}
									}
									else
									{
										definition.Fields [index].Values [0] = 0UL;
										ulong bits = 0UL;
										ulong mask = 0UL;
										if(fieldSize == 1)
										{
											for(int m = 0; m < definition.Fields [index].BitLength; m++)
											{
												mask = (mask << 1) + 1UL;
											}
											int shift = definition.Fields [index].BitOffset;
											mask <<= shift;
											bits = (RecordData [ReadOffset] & mask) >> shift;
											definition.Fields [index].Values [0] = bits;
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength == 8)
											{
												ReadOffset++;
											}
										}
										if(fieldSize > 1)
										{
											for(int n = 0; n < fieldSize; n++)
											{
												definition.Fields [index].Values [0] = (definition.Fields [index].Values [0] << 8) + RecordData [ReadOffset];
												ReadOffset++;
											}
											for(int j = 0; j < definition.Fields [index].BitLength; j++)
											{
												mask = (mask << 1) + 1UL;
											}
											int shift = definition.Fields [index].BitOffset;
											mask <<= shift;
											bits = (definition.Fields [index].Values [0] & mask) >> shift;
											definition.Fields [index].Values [0] = bits;
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength < 16)
											{
												ReadOffset--;
											}
											if(definition.Fields [index].BitOffset + definition.Fields [index].BitLength < 8)
											{
												ReadOffset--;
											}
										}
										value = definition.Fields [index].Values [0];
										if(enqueue)
										{
											definition.Fields [index].Texts [0].Length = 0;
											definition.Fields [index].Texts [0].Append(value.ToString());
										}
									}
								}
							}
							break;
						case 1 :
							for(int i = first; i < count; i++)
							{
								definition.Fields [index].SignedValues [i] = 0L;
								if(Protocols [ActiveFields].ByteOrder == 0)
								{
									for(int j = 0; j < definition.Fields [index].Size; j++)
									{
										definition.Fields [index].SignedValues [i] = (definition.Fields [index].SignedValues [i] << 8) + RecordData [ReadOffset + j];
									}
								}
								else
								{
									for(int j = definition.Fields [index].Size - 1; j >= 0; j--)
									{
										definition.Fields [index].SignedValues [i] = (definition.Fields [index].SignedValues [i] << 8) + RecordData [ReadOffset + j];
									}
								}
								ReadOffset += definition.Fields [index].Size;
								if(enqueue)
								{
									definition.Fields [index].Texts [i].Length = 0;
									definition.Fields [index].Texts [i].Append(definition.Fields [index].SignedValues [i].ToString());
								}
							}
							// The first signed value, cast to unsigned, is what StoreFieldValue
							// receives.
							value = (ulong) definition.Fields [index].SignedValues [0];
							break;
						case 2 :
							for(int i = first; i < count; i++)
							{
								definition.Fields [index].Texts [i].Length = 0;
								// Reads Size bytes as text, stopping early at a zero byte or
								// beyond LastRecordIndex, but always advances by Size.
								definition.Fields [index].Texts [i].Append(ByteStrings.ReadText(RecordData, ReadOffset, definition.Fields [index].Size, LastRecordIndex));
								ReadOffset += definition.Fields [index].Size;
							}
							break;
						case 5 :
							for(int i = first; i < count; i++)
							{
								definition.Fields [index].Texts [i].Length = 0;
								// Format 1 reads two bytes per character, low byte first.
								definition.Fields [index].Texts [i].Append(ByteStrings.ReadText(RecordData, ref ReadOffset, definition.Fields [index].Format));
							}
							break;
						case 6 :
							for(int i = first; i < count; i++)
							{
								// The first byte gives the text length. Zero bytes inside the text
								// are dropped but still counted.
								int length = RecordData [ReadOffset];
								ReadOffset++;
								definition.Fields [index].Texts [i].Length = 0;
								ByteStrings.ReadText(RecordData, ref ReadOffset, length, ref definition.Fields [index].Texts [i]);
							}
							break;
						case 7 :
							for(int i = first; i < count; i++)
							{
								// Without a second terminator byte, the text stops at Terminator.
								// With one, it stops at the pair Terminator then SecondaryLength,
								// for example bytes 13 and 10.
								if(definition.Fields [index].SecondaryLength == 0 && ReadOffset <= definition.EndOffset)
								{
									definition.Fields [index].Texts [i].Length = 0;
									definition.Fields [index].Texts [i].Append(ByteStrings.ReadText(RecordData, ref ReadOffset, definition.Fields [index].Format, definition.Fields [index].Terminator));
								}
								if(definition.Fields [index].SecondaryLength != 0 && ReadOffset <= definition.EndOffset - 1)
								{
									definition.Fields [index].Texts [i].Length = 0;
									definition.Fields [index].Texts [i].Append(ByteStrings.ReadText(RecordData, ref ReadOffset, definition.Fields [index].Format, definition.Fields [index].Terminator, (byte) definition.Fields [index].SecondaryLength));
								}
							}
							break;
						case 8 :
							int labelCount = 0;
							// The label count becomes both Count and count, so the queued record
							// lists one value per label.
							ReadDomainName(ref definition, index, ref ReadOffset, ref labelCount);
							definition.Fields [index].Count = labelCount;
							count = labelCount;
							break;
						case 9 :
							for(int i = first; i < count; i++)
							{
								definition.Fields [index].Texts [i].Length = 0;
								// Reads until a byte of 32 or less, the terminator or the range
								// end, then skips that delimiter byte.
								while(ReadOffset <= definition.EndOffset && RecordData [ReadOffset] > 32 && RecordData [ReadOffset] != definition.Fields [index].Terminator)
								{
									definition.Fields [index].Texts [i].Append((char) RecordData [ReadOffset]);
									ReadOffset++;
								}
								if(ReadOffset > definition.EndOffset)
								{
									break;
								}
								ReadOffset++;
							}
							break;
						case 10 :
							for(int i = first; i < count; i++)
							{
								definition.Fields [index].Texts [i].Length = 0;
								// Reads from the opening byte through the next byte 34, keeping
								// both in the text.
								definition.Fields [index].Texts [i].Append(ByteStrings.ReadQuoted(RecordData, ref ReadOffset));
							}
							break;
						case 3 :
							return;
						case 4 :
							// A nested structure inherits the short and long sizes and is named
							// after the field, so its queued records carry that owner. It is
							// queued before its contents, so BuildTree opens a node for it first.
							// A nonzero field Size fixes its length.
							if(definition.SubProtocols [index] != null)
							{
								definition.SubProtocols [index].ShortSize = definition.ShortSize;
								definition.SubProtocols [index].LongSize = definition.LongSize;
								definition.SubProtocols [index].Parent = definition;
								definition.SubProtocols [index].Name = definition.Fields [index].FieldName;
								if(enqueue)
								{
									EnqueueField(definition, index, first, count, isHeader, depth);
								}
								if(definition.Fields [index].Size != 0)
								{
									definition.SubProtocols [index].FixedLength = definition.Fields [index].Size;
								}
								DecodeFields(definition.SubProtocols [index], enqueue, depth, pass);
							}
							break;
						case 11 :
							// A linked protocol is set up the same way but decoded through
							// DecodeSubProtocol, and only when records are being queued.
							if(definition.SubProtocols [index] != null)
							{
								definition.SubProtocols [index].ShortSize = definition.ShortSize;
								definition.SubProtocols [index].LongSize = definition.LongSize;
								definition.SubProtocols [index].Parent = definition;
								definition.SubProtocols [index].Name = definition.Fields [index].FieldName;
								if(definition.Fields [index].Size != 0)
								{
									definition.SubProtocols [index].FixedLength = definition.Fields [index].Size;
								}
								if(enqueue)
								{
									EnqueueField(definition, index, first, count, isHeader, depth);
									DecodeSubProtocol(definition, index, definition.SubProtocols [index], enqueue, depth);
								}
							}
							break;
						default :
							return;
						
					}
					// Text fields pass 0 here, because value is only set by the numeric types.
					StoreFieldValue(ref definition, index, (int) value, count, pass);
				}
			}
		}
		/// <summary>
		/// Decodes a linked protocol like DecodeFields, with one difference. Fields that would set
		/// the layer selector (Present or action 1) are cleared before decoding, so they cannot
		/// overwrite the outer layer's value. Once such a field has been seen, each decoded field's
		/// first value is looked up under the parent field name plus that value. A hit turns the
		/// parent's next field into a linked protocol of the found name and loads that protocol's
		/// main record, so it decodes next.
		/// </summary>
		public void DecodeSubProtocol(ProtocolDefinition definition, int index, ProtocolDefinition subProtocol, bool enqueue, int depth)
		{
			subProtocol.Loaded = false;
			bool selectsNext = false;
			currentDefinition = subProtocol;
			if(subProtocol.Name.Length != 0)
			{
				subProtocol.DataStart = ReadOffset;
				if(subProtocol.FixedLength == 0)
				{
					subProtocol.EndOffset = (int) Record.Info.Length - 1;
				}
				else
				{
					subProtocol.EndOffset = ReadOffset + subProtocol.FixedLength - 1;
				}
				if(subProtocol.EndOffset > LastRecordIndex)
				{
					subProtocol.EndOffset = LastRecordIndex;
				}
				for(int i = 0; i < 30; i++)
				{
					currentField = i;
					if(subProtocol.Fields [i].FieldName.Length == 0)
					{
						break;
					}
					if(subProtocol.Fields [i].Present || subProtocol.Fields [i].Action == 1)
					{
						selectsNext = true;
						subProtocol.Fields [i].Action = 0;
						subProtocol.Fields [i].Present = false;
					}
					// Action 3 is cleared as well, so the linked protocol cannot move
					// LastRecordIndex for the whole record.
					if(subProtocol.Fields [i].Action == 3)
					{
						subProtocol.Fields [i].Action = 0;
					}
					DecodeField(subProtocol, ref i, enqueue, depth, 0);
					// i becomes 30 when DecodeField handed over to DecodeRepeated or a cycling
					// mode, and then no lookup is made.
					if(i != 30)
					{
						if(selectsNext)
						{							
							// Parent field name plus value, so field X with value 7 gives the key
							// X7.
							string key = definition.Fields [index].FieldName + definition.SubProtocols [index].Fields [i].Values [0].ToString();
							if(protocolLinks.ContainsKey(key))
							{
								definition.Fields [index + 1].FieldName = ((ProtocolReference) protocolLinks [key]).Name;
								definition.Fields [index + 1].FieldType = 11;
								definition.Fields [index + 1].Count = 1;
								definition.Repeats [index + 1] = 1;
								unknownName.Length = 0;
								unknownName.Append(definition.Fields [index + 1].FieldName);
								unknownName.Append("main");
								definition.SubProtocols [index + 1] = new ProtocolDefinition();
								definition.SubProtocols [index + 1].Load(definition.Fields [index + 1].FieldName, unknownName.ToString());
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Does the linking of DecodeSubProtocol without decoding. For each selector field of the
		/// nested protocol, it clears the selector flags and looks up the parent field name plus
		/// the field's stored first value. When that is a link key, the parent's next field becomes
		/// a linked protocol of that name and its main record is loaded. Action 3 fields are
		/// cleared too.
		/// </summary>
		private void LinkSubProtocol(ProtocolDefinition definition, int index)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for(int i = 0; i < 30; i++)
			{
				if(definition.SubProtocols [index].Fields [i].FieldName.Length == 0)
				{
					break;
				}
				if(definition.SubProtocols [index].Fields [i].Present || definition.SubProtocols [index].Fields [i].Action == 1)
				{
					definition.SubProtocols [index].Fields [i].Action = 0;
					definition.SubProtocols [index].Fields [i].Present = false;
					string key = definition.Fields [index].FieldName + definition.SubProtocols [index].Fields [i].Values [0].ToString();
					if(protocolLinks.ContainsKey(key))
					{
						definition.Fields [index + 1].FieldName = ((ProtocolReference) protocolLinks [key]).Name;
						definition.Fields [index + 1].FieldType = 11;
						definition.Fields [index + 1].Count = 1;
						definition.Repeats [index + 1] = 1;
						stringBuilder.Length = 0;
						stringBuilder.Append(definition.Fields [index + 1].FieldName);
						stringBuilder.Append("main");
						definition.SubProtocols [index + 1] = new ProtocolDefinition();
						definition.SubProtocols [index + 1].Load(definition.Fields [index + 1].FieldName, stringBuilder.ToString());
					}
				}
				if(definition.SubProtocols [index].Fields [i].Action == 3)
				{
					definition.SubProtocols [index].Fields [i].Action = 0;
				}
			}
		}
		/// <summary>
		/// Decodes a run of alternative entries. Each pass tries the fields from index on in order
		/// and reads the first whose peeked value passes TestField. At depth 0 it repeats until the
		/// end offset, or until a pass reads nothing. A Mode 5 field is never tested; the last one
		/// seen is read as a fallback when nothing matches. Field 29 as a Mode 8 structure recurses
		/// into its sub-protocol for one pass at depth + 1. index is always left at 30.
		/// </summary>
		private void DecodeRepeated(ProtocolDefinition definition, ref int index, int level, int depth, int end, bool enqueue, int pass)
		{
			int subIndex = 0;
			bool matched = false;
			fallbackDefinition = null;
			if(ReadOffset > end)
			{
				index = 30;
			}
			else
			{
				if(depth == 0)
				{
					// Top-level name kept for EnqueueField, which gives this owner to nested Mode
					// 1 records.
					repeatOwner = definition.Name;
				}
				do
				{
					int start = ReadOffset;
					bool found = false;
					for(int i = index; i < 30; i++)
					{
						if(definition.Fields [i].FieldName.Length == 0)
						{
							break;
						}
						if(definition.Fields [i].Mode == 5)
						{
							fallbackDefinition = definition;
							fallbackIndex = i;
						}
						else
						{
							if(i == 29 && definition.Fields [i].FieldType == 4 && definition.Fields [i].Mode == 8)
							{
								subIndex = 0;
								DecodeRepeated(definition.SubProtocols [i], ref subIndex, level, 1 + depth, end, enqueue, pass);
							}
							else
							{
								if(definition.Fields [i].FieldType != 4)
								{
									matched = TestField(ref definition, i, 1, 'F', enqueue, pass);
								}
								else
								{
									// A structure with SecondaryLength tests that many of its own
									// fields, starting at the field numbered by Terminator.
									// Without it, the first byte must equal the number in LowText.
									if(definition.Fields [i].SecondaryLength > 0)
									{
										matched = TestField(ref definition.SubProtocols [i], definition.Fields [i].Terminator, definition.Fields [i].SecondaryLength, 'R', enqueue, pass);
									}
									else
									{
										long expected = long.Parse(definition.Fields [i].LowText);
										if(expected == RecordData [ReadOffset])
										{
											matched = true;
										}
										else
										{
											matched = false;
										}
									}
								}
								if(matched)
								{
									// A zero Count is raised to 1, so the matched field reads at
									// least one value.
									if(definition.Fields [i].Count == 0)
									{
										definition.Fields [i].Count = 1;
									}
									ReadFieldValues(definition, i, 0, definition.Fields [i].Count, enqueue, true, depth, pass);
									if(definition.Fields [i].FieldType != 4 && enqueue)
									{
										EnqueueField(definition, i, 0, definition.Fields [i].Count, true, depth);
									}
									found = true;
									break;
								}
							}
						}
					}
					if(!found)
					{
						// The non-short-circuit & still reads the fallback only at depth 0.
						if(depth == 0 & fallbackDefinition != null)
						{
							if(fallbackDefinition.Fields [fallbackIndex].Count == 0)
							{
								fallbackDefinition.Fields [fallbackIndex].Count = 1;
							}
							ReadFieldValues(fallbackDefinition, fallbackIndex, 0, fallbackDefinition.Fields [fallbackIndex].Count, enqueue, true, depth, pass);
							if(fallbackDefinition.Fields [fallbackIndex].FieldType != 4 && enqueue)
							{
								EnqueueField(fallbackDefinition, fallbackIndex, 0, fallbackDefinition.Fields [fallbackIndex].Count, true, depth);
							}
						}
						// No match and no progress ends the run, which keeps a fallback that reads
						// nothing from looping.
						if(start == ReadOffset)
						{
							break;
						}
					}
				} while(depth == 0 & ReadOffset <= end);
				index = 30;
			}
		}
		/// <summary>
		/// Peeks at a field without consuming bytes: it reads with queuing off, compares with
		/// CompareValue and restores ReadOffset and ValueStart. Mode 'R' first reads the fields
		/// before fieldIndex to reach the right offset, then needs count consecutive fields to
		/// match. The definition's EndOffset is set to the record length, so an earlier limit
		/// cannot cut the peek short.
		/// </summary>
		private bool TestField(ref ProtocolDefinition definition, int fieldIndex, int count, char mode, bool enqueue, int pass)
		{
			bool result;
			if(definition.Fields [fieldIndex].Count == 0)
			{
				definition.Fields [fieldIndex].Count = 1;
			}
			definition.EndOffset = (int) Record.Info.Length;
			bool matched;
			int savedValueStart = ValueStart;
			int savedOffset = ReadOffset;
			if(mode == 'R')
			{
				for(int i = 0; i < fieldIndex; i++)
				{
					ReadFieldValues(definition, i, 0, definition.Fields [i].Count, false, true, 0, pass);
				}
				for(int j = fieldIndex; j < fieldIndex + count; j++)
				{
					if(definition.Fields [j].FieldName == "")
					{
						result = false;
						return result;
					}
					ReadFieldValues(definition, j, 0, definition.Fields [j].Count, false, true, 0, pass);
					matched = CompareValue(ref definition, j);
					if(!matched)
					{						
						ValueStart = savedValueStart;
						ReadOffset = savedOffset;
						result = false;
						return result;
					}
				}
				ValueStart = savedValueStart;
				ReadOffset = savedOffset;
				result = true;
			}
			else
			{
				ReadFieldValues(definition, fieldIndex, 0, definition.Fields [fieldIndex].Count, false, true, 0, pass);
				ValueStart = savedValueStart;
				ReadOffset = savedOffset;
				result = CompareValue(ref definition, fieldIndex);
			}
			return result;
		}
		/// <summary>
		/// An empty LowText accepts any value. Unsigned fields compare the first value with
		/// LowText, and with a nonzero HighText, by Comparison: 0 is equal, 1 less than, 2 greater
		/// than. LowText 10 with Comparison 1 accepts 7 but not 12. Signed fields only test
		/// equality, structure fields never match, and text fields must equal LowText or HighText
		/// exactly.
		/// </summary>
		private bool CompareValue(ref ProtocolDefinition definition, int fieldIndex)
		{
			bool result;
			if(definition.Fields [fieldIndex].LowText.Length <= 0)
			{
				result = true;
			}
			else
			{
				int low;
				int high;
				if(definition.Fields [fieldIndex].FieldType == 0)
				{
					low = int.Parse(definition.Fields [fieldIndex].LowText);
					if(definition.Fields [fieldIndex].HighText.Length > 0)
					{
						high = int.Parse(definition.Fields [fieldIndex].HighText);
					}
					else
					{
						high = 0;
					}
					if(definition.Fields [fieldIndex].Comparison == 0)
					{
						if(low == (int) definition.Fields [fieldIndex].Values [0])
						{
							result = true;
							return result;
						}
						if(high != 0 && high == (int) definition.Fields [fieldIndex].Values [0])
						{
							result = true;
							return result;
						}
					}
					else
					{
						if(definition.Fields [fieldIndex].Comparison == 1)
						{
							if((int) definition.Fields [fieldIndex].Values [0] < low)
							{
								result = true;
								return result;
							}
							if(high != 0 && (int) definition.Fields [fieldIndex].Values [0] < high)
							{
								result = true;
								return result;
							}
						}
						else
						{
							if(definition.Fields [fieldIndex].Comparison == 2)
							{
								if((int) definition.Fields [fieldIndex].Values [0] > low)
								{
									result = true;
									return result;
								}
								if(high != 0 && (int) definition.Fields [fieldIndex].Values [0] > high)
								{
									result = true;
									return result;
								}
							}
						}
					}
					result = false;
					return result;
				}
				if(definition.Fields [fieldIndex].FieldType == 1)
				{
					low = int.Parse(definition.Fields [fieldIndex].LowText);
					bool hasHigh = definition.Fields [fieldIndex].HighText.Length > 0;
					if(hasHigh)
					{
						high = int.Parse(definition.Fields [fieldIndex].HighText);
					}
					else
					{
						high = 0;
					}
					if(low == definition.Fields [fieldIndex].SignedValues [0])
					{
						result = true;
						return result;
					}
					if(hasHigh && high == definition.Fields [fieldIndex].SignedValues [0])
					{
						result = true;
						return result;
					}
					result = false;
					return result;
				}
				else
				{
					if(definition.Fields [fieldIndex].FieldType == 3 || definition.Fields [fieldIndex].FieldType == 4)
					{
						result = false;
						return result;
					}
					if(definition.Fields [fieldIndex].LowText == definition.Fields [fieldIndex].Texts [0].ToString())
					{
						result = true;
						return result;
					}
					if(definition.Fields [fieldIndex].HighText == definition.Fields [fieldIndex].Texts [0].ToString())
					{						
						result = true;
						return result;
					}
				}
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Reads length-prefixed labels from position into successive texts of the field, counting
		/// them in count, until a zero byte, a bound or a compression pointer. A byte with both top
		/// bits set starts a two-byte pointer whose low 14 bits are an offset from recordStart: C0
		/// 0C points to recordStart + 12. The pointer is followed only if it lands before this
		/// name's start, so each recursion goes strictly backward and ends. position ends past the
		/// name as it appears here, not at the pointer target.
		/// </summary>
		private void ReadDomainName(ref ProtocolDefinition definition, int index, ref int position, ref int count)
		{
			bool done = false;
			int nameStart = position;
			while(!done)
			{
				if(position < 0 || position >= RecordData.Length)
				{
					break;
				}
				int length = RecordData [position];
				if(length == 0)
				{
					position++;
					break;
				}
				if((length & 192) == 192)
				{
					if(position + 1 >= RecordData.Length)
					{
						position = RecordData.Length;
						break;
					}
					int pointer = recordStart;
					int offset = ((RecordData [position] & 63) << 8) + RecordData [position + 1];
					position += 2;
					pointer += offset;
					// compression pointers refer to a name that starts earlier in the record
					if(pointer < nameStart)
					{
						ReadDomainName(ref definition, index, ref pointer, ref count);
					}
					break;
				}
				position++;
				if(position + length > RecordData.Length)
				{
					position = RecordData.Length;
					break;
				}
				EnsureCapacity(definition, index, count, count + 1, 8);
				definition.Fields [index].Texts [count].Length = 0;
				definition.Fields [index].Texts [count].Append(ByteStrings.ReadText(RecordData, position, length));
				position += length;
				count++;
			}
		}
		/// <summary>
		/// Queues two extra fields under protocol Header ahead of the decoded layers: the capture
		/// time and the record length. The time adds the header seconds and TimeZoneOffset hours to
		/// BaseTime. The fraction is padded to six digits and placed after the seconds, so fraction
		/// 5 shows as ss.000005.
		/// </summary>
		private void AddHeaderRecords()
		{
			DateTime dateTime = BaseTime.AddSeconds(Record.Info.Seconds + this.TimeZoneOffset * 60.0 * 60.0);
			DecodedRecord record;
			record = default(DecodedRecord);
			record.Values = new string[1];
			record.Protocol = "Header";
			record.Owner = "Headermain";
			record.Definition = new FieldDefinition();
			record.ValueEnd = 0;
			record.ValueStart = 0;
			record.ValueCount = 1;
			record.Definition.FieldName = "Date/Time";
			record.Definition.FieldType = 0;
			record.Values [0] = dateTime.ToString("yyyy:MM:dd:HH:mm:ss." + Record.Info.Fraction.ToString("000000"));
			Records.Enqueue(record);
			record = default(DecodedRecord);
			record.Values = new string[1];
			record.Protocol = "Header";
			record.Owner = "Headermain";
			record.Definition = new FieldDefinition();
			record.ValueEnd = 0;
			record.ValueStart = 0;
			record.ValueCount = 1;
			record.Definition.FieldName = "Length";
			record.Definition.FieldType = 0;
			record.Values [0] = Record.Info.Length.ToString();
			Records.Enqueue(record);
		}
		/// <summary>
		/// Queues one decoded field for BuildTree with its byte range, owner and values as text.
		/// ValueEnd is the byte before ReadOffset, capped at LastRecordIndex; ValueStart comes from
		/// the shared ValueStart. Numbers show in decimal when Display is 0, and as 0X plus hex
		/// digits when it is 1; other fields use their text. Structure and linked fields are queued
		/// with no values and only open a node.
		/// </summary>
		private void EnqueueField(ProtocolDefinition definition, int index, int first, int count, bool isHeader, int depth)
		{
			DecodedRecord record = default(DecodedRecord);
			record.Values = new string[count];
			record.IsHeader = isHeader;
			record.Index = index;
			record.FieldName = definition.Fields [index].FieldName;
			if(definition.Fields [index].Mode == 1 && depth > 0)
			{
				record.Owner = repeatOwner;
			}
			else
			{
				record.Owner = definition.Name;
			}
			record.Definition = definition.Fields [index];
			record.ValueEnd = ReadOffset - 1;
			if(record.ValueEnd > LastRecordIndex)
			{
				record.ValueEnd = LastRecordIndex;
			}
			record.ValueStart = ValueStart;
			record.Protocol = Protocols [ActiveFields].Name;
			record.FirstValue = first;
			record.Kind = definition.Fields [index].MatchValue;
			record.Matched = definition.Fields [index].Matched;
			if(definition.Fields [index].FieldType != 4 && definition.Fields [index].FieldType != 11)
			{
				record.ValueCount = count;
				for(int i = first; i < count; i++)
				{
					if(definition.Fields [index].Display == 0 && definition.Fields [index].FieldType == 0)
					{
						record.Values [i] = definition.Fields [index].Values [i].ToString();
					}
					else if(definition.Fields [index].Display == 0 && definition.Fields [index].FieldType == 1)
					{
						record.Values [i] = definition.Fields [index].SignedValues [i].ToString();
					}
					else if(definition.Fields [index].Display == 1 && definition.Fields [index].FieldType == 0)
					{
						record.Values [i] = "0X" + definition.Fields [index].Values [i].ToString("X2");
					}
					else if(definition.Fields [index].Display == 1 && definition.Fields [index].FieldType == 1)
					{
						record.Values [i] = "0X" + definition.Fields [index].SignedValues [i].ToString("X2");
					}
					else
					{
						record.Values [i] = definition.Fields [index].Texts [i].ToString();
					}
				}
				// CipherMode 1 appends a decoded form of the first text. Each pair of characters
				// becomes one character whose high and low nibbles are the low four bits of each
				// character minus 1, so EB becomes A.
				if(record.Definition.CipherMode == 1)
				{
					StringBuilder stringBuilder = new StringBuilder();
					string text = definition.Fields [index].Texts [0].ToString();
					int i;
					for(i = 0; i < text.Length; i += 2)
					{
						char value = (char) (((text [i] & 15) - 1 << 4) + ((text [i + 1] & 15) - 1));
						stringBuilder.Append(value);
					}
					record.Values [0] = record.Values [0] + " = " + stringBuilder.ToString();
				}
			}
			else
			{
				record.ValueCount = 0;
			}
			Records.Enqueue(record);
		}
		/// <summary>
		/// Turns the queued records into a TreeView: a root node per protocol run, a child node per
		/// structure or linked field, and a leaf per value field. Open nodes sit on a stack. A
		/// record whose Owner differs from the current node's Key pops nodes until one matches,
		/// closing each with its end offset. Node text shows name{start,end}, so ETHER{0 closed at
		/// offset 13 becomes ETHER{0,13}; Counts holds start and length.
		/// </summary>
		public void BuildTree(ref TreeView tree)
		{
			Stack stack = new Stack();
			StateNode childNode = new StateNode(1);
			StateNode rootNode = new StateNode(4);
			StateNode currentNode = new StateNode(4);
			StateNode leafNode;
			string protocol = "";
			int lastEnd = 0;
			tree.Nodes.Clear();
			foreach(DecodedRecord record in Records)
			{
				if(protocol == "")
				{
					rootNode = new StateNode(4);
					rootNode.Text = record.Protocol + "{" + record.ValueStart.ToString();
					rootNode.Key = record.Protocol + "main";
					rootNode.Counts [0] = 0;
					currentNode = rootNode;
					stack.Push(rootNode);
					tree.Nodes.Add(currentNode);
					protocol = record.Protocol;
				}
				else if(record.Protocol != protocol)
				{
					// The Header root covers no record bytes, so it is closed with end 0.
					if(protocol != "Header")
					{
						while(record.Owner != currentNode.Key)
						{
							if(stack.Count == 0)
							{
								break;
							}
							currentNode = (StateNode) stack.Peek();
							if(record.Owner != currentNode.Key)
							{
								currentNode.Counts [1] = record.ValueStart - currentNode.Counts [0];
								currentNode.Text = currentNode.Text + "," + (record.ValueStart - 1).ToString() + "}";
								stack.Pop();
							}
						}
					}
					else
					{
						rootNode.Counts [1] = 0;
						rootNode.Text = rootNode.Text + "," + 0.ToString() + "}";
					}
					// A new protocol starts a new top-level root. The stack is cleared so its
					// records cannot attach to earlier nodes.
					stack.Clear();
					rootNode = new StateNode(4);
					rootNode.Text = record.Protocol + "{" + record.ValueStart.ToString();
					rootNode.Key = record.Protocol + "main";
					rootNode.Counts [0] = record.ValueStart;
					currentNode = rootNode;
					stack.Push(rootNode);
					tree.Nodes.Add(currentNode);
					protocol = record.Protocol;
				}
				if(record.Definition.FieldType == 4 || record.Definition.FieldType == 11)
				{
					// Before a structure node opens, the stack is unwound to its owner, so a
					// structure that follows a sibling structure nests under their common parent.
					while(record.Owner != currentNode.Key)
					{
						if(stack.Count == 0)
						{
							break;
						}
						currentNode = (StateNode) stack.Peek();
						if(record.Owner != currentNode.Key)
						{
							currentNode.Counts [1] = record.ValueStart - currentNode.Counts [0];
							currentNode.Text = currentNode.Text + "," + (record.ValueStart - 1).ToString() + "}";
							stack.Pop();
						}
					}
					childNode = new StateNode(4);
					childNode.Text = record.Definition.FieldName + "{" + record.ValueStart.ToString();
					// The child key is the field name, which is the owner name its sub-protocol's
					// records carry.
					childNode.Key = record.FieldName;
					childNode.Counts [0] = record.ValueStart;
					childNode.Visited = record.IsHeader;
					currentNode.Nodes.Add(childNode);
					currentNode = childNode;
					stack.Push(childNode);
					continue;
				}
				while(record.Owner != currentNode.Key)
				{
					if(stack.Count == 0)
					{
						break;
					}
					currentNode = (StateNode) stack.Peek();
					if(record.Owner != currentNode.Key)
					{
						currentNode.Counts [1] = record.ValueStart - currentNode.Counts [0];
						currentNode.Text = currentNode.Text + "," + (record.ValueStart - 1).ToString() + "}";
						stack.Pop();
					}
				}
				leafNode = new StateNode(4);
				leafNode.Counts [0] = record.ValueStart;
				leafNode.Counts [1] = 1 + record.ValueEnd - record.ValueStart;
				// Bit fields report Size × Count bytes as their length instead of their byte
				// range.
				if(record.Definition.BitLength > 0)
				{
					leafNode.Counts [1] = record.Definition.Size * record.Definition.Count;
				}
				leafNode.Text = record.Definition.FieldName + " " + ByteStrings.ReadText(record.Definition.Description);
				leafNode.Text += ": ";
				if(record.Values.Length > 0)
				{
					leafNode.Text += record.Values [0];
				}
				// Values after the first are joined with dots: three values 1, 2 and 3 give 1.2.3.
				for(int i = record.FirstValue + 1; i < record.ValueCount; i++)
				{
					leafNode.Text = leafNode.Text + "." + record.Values [i];
				}
				currentNode.Nodes.Add(leafNode);
				lastEnd = record.ValueEnd;
			}
			// Nodes still open are closed at the end byte of the last field.
			int count = stack.Count;
			for(int j = 0; j < count; j++)
			{
				currentNode = (StateNode) stack.Pop();
				currentNode.Counts [1] = 1 + lastEnd - currentNode.Counts [0];
				currentNode.Text = currentNode.Text + "," + lastEnd.ToString() + "}";
			}
			// A record longer than its decoded fields gets a trailing node: Data: for records over
			// 60 bytes, Padding for shorter ones.
			if(Record.Info.Length != 1 + lastEnd)
			{
				leafNode = new StateNode(4);
				leafNode.Counts [0] = lastEnd + 1;
				leafNode.Counts [1] = (int) (Record.Info.Length - lastEnd);
				if(Record.Info.Length > 60U)
				{
					leafNode.Text = "Data:";
				}
				else
				{
					leafNode.Text = "Padding";
				}
				tree.Nodes.Add(leafNode);
			}
		}
		/// <summary>
		/// Decodes a definition's fields in order from ReadOffset within its range. EndOffset is
		/// ReadOffset + FixedLength - 1, or the record's last byte when FixedLength is 0, and never
		/// goes beyond LastRecordIndex. The loop stops at the first unnamed field or when
		/// DecodeField sets i to 30. A definition with an empty Name decodes nothing.
		/// </summary>
		public void DecodeFields(ProtocolDefinition definition, bool enqueue, int depth, int pass)
		{
			definition.Loaded = false;
			currentDefinition = definition;
			if(definition.Name.Length != 0)
			{
				// DataStart anchors the byte limits that actions 2 and 3 set in StoreFieldValue.
				definition.DataStart = ReadOffset;
				if(definition.FixedLength == 0)
				{
					definition.EndOffset = (int) Record.Info.Length - 1;
				}
				else
				{
					definition.EndOffset = ReadOffset + definition.FixedLength - 1;
				}
				if(definition.EndOffset > LastRecordIndex)
				{
					definition.EndOffset = LastRecordIndex;
				}
				for(int i = 0; i < 30; i++)
				{
					currentField = i;
					if(definition.Fields [i].FieldName.Length == 0)
					{
						break;
					}
					DecodeField(definition, ref i, enqueue, depth, pass);
				}
			}
		}
		/// <summary>
		/// Linear search of the first summaryCount summary entries by name, returning the index or
		/// -1.
		/// </summary>
		private int FindSummaryEntry(string name)
		{
			for (int i = 0 ; i < summaryCount; ++i)
			{
				if(name == summaryEntries [i].Name)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Starts one layer: records its start offset for domain-name pointers, then decodes its
		/// definition at depth 0 with pass 0.
		/// </summary>
		public void DecodeProtocol(ProtocolEntry entry, bool enqueue)
		{
			recordStart = ReadOffset;
			DecodeFields(entry.Definition, enqueue, 0, 0);
		}

		/// <summary>
		/// Holds up to 16 value conditions for MatchesConditions.
		/// </summary>
		public struct FieldIndex
		{
			public int Used;
			public Condition[] Entries;
			public FieldIndex(int x)
			{
				Used = 0;
				Entries = new Condition[16];
			}
		}
		/// <summary>
		/// A test on one field of a named layer. KeyBytes hold the layer name and StartIndex with
		/// Path locate the field. Kind picks unsigned (0), signed (1) or text comparison. IsRange
		/// chooses between equality with the first limit and an inclusive range over TermCount
		/// values.
		/// </summary>
		public struct Condition
		{
			public int Kind;
			public byte[] KeyBytes;
			public byte[] ValueBytes;
			public int StartIndex;
			public int[] Path;
			public int TermCount;
			public string MinText;
			public string MaxText;
			public int[] MinValues;
			public int[] MaxValues;
			public uint[] MinLimits;
			public uint[] MaxLimits;
			public bool Negated;
			public bool IsRange;
			public Condition(int x)
			{
				Kind = 0;
				KeyBytes = new byte[14];
				ValueBytes = new byte[20];
				StartIndex = 0;
				Path = new int[10];
				TermCount = 0;
				MinText = "";
				MaxText = "";
				MinValues = new int[16];
				MaxValues = new int[16];
				MinLimits = new uint[16];
				MaxLimits = new uint[16];
				Negated = false;
				IsRange = false;
			}
		}
		/// <summary>
		/// The current record: its header values, the raw 16-byte header and one FieldValue per
		/// layer.
		/// </summary>
		public struct RecordBuffer
		{
			public RecordInfo Info;
			public byte[] Header;
			public FieldValue[] Fields;
			public RecordBuffer(int x)
			{
				Info = default(RecordInfo);
				Header = new byte[16];
				Fields = new FieldValue[FieldCount];
			}
		}
		/// <summary>
		/// One decoded layer: its name, its selector Value, up to eight Parts and Extras whose
		/// count is Size, and text forms rebuilt by LoadRecordIndex.
		/// </summary>
		public struct FieldValue
		{
			public ushort Value;
			public string Name;
			public byte Size;
			public ushort[] Parts;
			public ushort[] Extras;
			public bool IsHex;
			public byte Separator;
			public StringBuilder ValueText;
			public StringBuilder HexText;
			public int Position;
			/// <summary>
			/// Gives the struct its arrays and builders. Separator 32 is a space.
			/// </summary>
			public void Reset(int x)
			{
				Value = 0;
				Name = "";
				Size = 0;
				Separator = 32;
				Parts = new ushort[8];
				Extras = new ushort[8];
				ValueText = new StringBuilder();
				HexText = new StringBuilder();
				Position = 0;
			}
		}
		/// <summary>
		/// Read counts records taken from the file and Selected counts those indexed. The
		/// constructor sets every counter to the same start value.
		/// </summary>
		public struct RecordCounters
		{
			public int Selected;
			public int Read;
			public int Begin;
			public int Offset; 
			public int Origin;

			public RecordCounters(int start)
			{
				Selected = start;
				this.Begin = start;
				this.Origin = start;
				Read = start;
				this.Offset = start;
			}
		}
		/// <summary>
		/// A filter rule for PassesFilters: the expected layers 0 to LastField, plus kind letters
		/// s, d or p for extra tests on the last layer.
		/// </summary>
		public struct ProtocolRule
		{
			public int LastField;
			public FieldSnapshot[] Fields;
			public int Depth;
			public IntSequence Children;
			public char PrimaryKind;
			public char SecondaryKind;
			public ProtocolRule(int x)
			{
				Children = null;
				Depth = 0;
				LastField = 0;
				PrimaryKind = ' ';
				SecondaryKind = ' ';
				Fields = new FieldSnapshot[FieldCount];
				for(int i = 0; i < FieldCount; i++)
				{
					Fields[i] = default(FieldSnapshot);
				}
			}
		}
		/// <summary>
		/// Target of a link key: the child protocol's block index and name.
		/// </summary>
		public struct ProtocolReference
		{
			public int Index;
			public string Name;
			public ProtocolReference(int x)
			{
				Index = 0;
				Name = "";
			}
		}
		/// <summary>
		/// One field of a protocol definition, stored in a 128-byte block of the field image. Its
		/// stored attributes say how to read it (FieldType, Size, Count, Mode, bits, terminators)
		/// and what its value does (SubType and Action). Values, SignedValues and Texts hold what
		/// was last read, and EnsureCapacity can grow them beyond eight.
		/// </summary>
		public class FieldDefinition
		{
			public byte Flags;
			public bool Present;
			private byte[] buffer;
			public int FieldType;
			public int SubType;
			public int Mode;
			public int Action;
			public string FieldName;
			public byte[] Description;
			public byte Comparison;
			public byte Alignment;
			public int Size;
			public int Count;
			public string Separator;
			public byte Repeat;
			public byte Terminator;
			public int SecondaryLength;
			public int StartIndex;
			public int EndIndex;
			public int BitOffset;
			public int BitLength;
			public int Reserved;
			public byte[] Extension;
			public byte Display;
			public string LowText;
			public string HighText;
			public byte Encoding;
			public ulong[] Values;
			public long[] SignedValues;
			public StringBuilder[] Texts;
			public bool Repeating;

			public FieldDefinition()
			{
				Flags = 0;
				Present = false;
				buffer = new byte[128];
				FieldName = "";
				Description = new byte[35];
				Extension = new byte[20];
				Terminator = 0;
				SecondaryLength = 0;
				Separator = ".";
				FieldType = 0;
				SubType = 0;
				Mode = 0;
				Action = 0;
				Comparison = 0;
				Alignment = 0;
				Size = 0;
				Count = 0;
				Repeat = 0;
				StartIndex = 0;
				EndIndex = 0;
				BitOffset = 0;
				BitLength = 0;
				Reserved = 0;
				Values = new ulong[8];
				SignedValues = new long[8];
				Texts = new StringBuilder[8];
				for(int i = 0; i < 8; i++)
				{
					Texts[i] = new StringBuilder();
				}
				Display = 0;
				LowText = "";
				HighText = "";
				// 77 is the default bit encoding, which counts bit offsets from the most
				// significant bit.
				Encoding = 77;
				Repeating = false;
				MatchValue = 0;
				Matched = false;
				Format = 0;
				CipherMode = 0;
			}
			public bool Enabled = true;
			public bool Visible = true;
			public byte MatchValue = 0;
			public bool Matched = false;
			public byte Format = 0;
			public byte CipherMode = 0;
			private byte[] nameBuffer = new byte[20];
			/// <summary>
			/// Clears stored attributes and values for reuse. Texts keep their builders and are
			/// only emptied.
			/// </summary>
			public void Reset()
			{
				Present = false;
				FieldName = "";
				Description[0] = 0;
				Extension[0] = 0;
				Separator = ".";
				Size = 0;
				FieldType = 0;
				SubType = 0;
				Mode = 0;
				Action = 0;
				Comparison = 0;
				Alignment = 0;
				Count = 0;
				Repeat = 0;
				StartIndex = 0;
				EndIndex = 0;
				BitOffset = 0;
				BitLength = 0;
				Reserved = 0;
				Terminator = 0;
				SecondaryLength = 0;
				Display = 0;
				LowText = "";
				HighText = "";
				Encoding = 77;
				Values = new ulong[8];
				SignedValues = new long[8];
				Format = 0;
				CipherMode = 0;
				for(int i = 0; i < 8; i++)
				{
					Texts[i].Length = 0;
				}
			}

			/// <summary>
			/// Lays out the 128-byte block: type 0, subtype 1, name 2 to 21, description 22 to 56,
			/// comparison 57, alignment 58, size 59 and 60, count 61 and 62, separator 63, start
			/// and end index 64 to 67, bit offset 68, bit length 69, reserved 70 to 73, extension
			/// 74 to 93. Display, flags, repeat, terminator, mode, action and secondary length fill
			/// 94 to 100. LowText and HighText take ten bytes each from 101, then encoding,
			/// repeating, format and cipher mode fill 121 to 124. Unnamed fields are skipped.
			/// </summary>
			public void SaveToBuffer()
			{
				if(this.FieldName.Length != 0)
				{
					// An empty separator is stored as a space, since one separator byte is always
					// written.
					if(this.Separator.Length == 0)
					{
						this.Separator = " ";
					}
					this.buffer[0] = (byte)(this.FieldType & 255);
					this.buffer[1] = (byte)(this.SubType & 255);
					for(int i = 0; i < 20; i++)
					{
						if(this.FieldName.Length > i)
						{
							this.buffer[2 + i] = (byte)this.FieldName[i];
						}
						else
						{
							this.buffer[2 + i] = 0;
						}
					}
					this.Description.CopyTo(this.buffer, 22);
					this.buffer[57] = this.Comparison;
					this.buffer[58] = this.Alignment;
					this.buffer[59] = (byte)(this.Size >> 8 & 255);
					this.buffer[60] = (byte)(this.Size & 255);
					this.buffer[61] = (byte)(this.Count >> 8 & 255);
					this.buffer[62] = (byte)(this.Count & 255);
					this.buffer[63] = (byte)this.Separator[0];
					this.buffer[64] = (byte)(this.StartIndex >> 8 & 255);
					this.buffer[65] = (byte)(this.StartIndex & 255);
					this.buffer[66] = (byte)(this.EndIndex >> 8 & 255);
					this.buffer[67] = (byte)(this.EndIndex & 255);
					this.buffer[68] = (byte)this.BitOffset;
					this.buffer[69] = (byte)this.BitLength;
					this.buffer[70] = (byte)(this.Reserved >> 24 & 255);
					this.buffer[71] = (byte)(this.Reserved >> 16 & 255);
					this.buffer[72] = (byte)(this.Reserved >> 8 & 255);
					this.buffer[73] = (byte)(this.Reserved & 255);
					this.Extension.CopyTo(this.buffer, 74);
					this.buffer[94] = this.Display;
					// Bit 0 of Flags mirrors Present; the other flag bits are kept.
					if(this.Present)
					{
						this.Flags = (byte)(this.Flags | 1);
					}
					else
					{
						this.Flags = (byte)(this.Flags & 254);
					}
					this.buffer[95] = this.Flags;
					this.buffer[96] = this.Repeat;
					this.buffer[97] = this.Terminator;
					this.buffer[98] = (byte)this.Mode;
					this.buffer[99] = (byte)this.Action;
					this.buffer[SecondaryLengthOffset] = (byte)this.SecondaryLength;
					for(int i = 0; i < 10; i++)
					{
						if(this.LowText.Length > i)
						{
							this.buffer[101 + i] = (byte)this.LowText[i];
						}
						else
						{
							this.buffer[101 + i] = 0;
						}
						if(this.HighText.Length > i)
						{
							this.buffer[111 + i] = (byte)this.HighText[i];
						}
						else
						{
							this.buffer[111 + i] = 0;
						}
					}
					this.buffer[121] = this.Encoding;
					if(this.Repeating)
					{
						this.buffer[122] = 1;
					}
					else
					{
						this.buffer[122] = 0;
					}
					this.buffer[123] = this.Format;
					this.buffer[124] = this.CipherMode;
				}
			}
			/// <summary>
			/// Copies the laid-out block into field block index, at byte index × 128. SaveToBuffer
			/// must run first. Index 0 is skipped because that block holds the free-block counter,
			/// and unnamed fields write nothing.
			/// </summary>
			public void WriteDefinition(int index)
			{
				if(this.FieldName.Length != 0)
				{
					if(index != 0)
					{
						int position = index * 128;
						PacketDecoder.fieldsMemory.Seek(position, SeekOrigin.Begin);
						PacketDecoder.fieldsMemory.Write(this.buffer, 0, 128);
					}
				}
			}
			/// <summary>
			/// Reads field block index, index × 128 bytes in, using the SaveToBuffer layout. A zero
			/// separator becomes '.', a zero encoding becomes 77, and Present comes from bit 0 of
			/// Flags.
			/// </summary>
			public void ReadDefinition(int index)
			{
				PacketDecoder.fieldsMemory.Seek(index << 7, SeekOrigin.Begin);
				this.FieldType = PacketDecoder.fieldsMemory.ReadByte();
				this.SubType = PacketDecoder.fieldsMemory.ReadByte();
				PacketDecoder.fieldsMemory.Read(nameBuffer, 0, 20);
				FieldName = PacketDecoder.ByteStrings.ReadText(nameBuffer);
				PacketDecoder.fieldsMemory.Read(this.Description, 0, 35);
				this.Comparison = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Alignment = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Size = PacketDecoder.fieldsMemory.ReadByte();
				this.Size = (this.Size << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.Count = PacketDecoder.fieldsMemory.ReadByte();
				this.Count = (this.Count << 8) + PacketDecoder.fieldsMemory.ReadByte();
				int separatorByte = PacketDecoder.fieldsMemory.ReadByte();
				if(separatorByte != 0)
				{
					this.Separator = ((char)separatorByte).ToString();
				}
				else
				{
					this.Separator = ".";
				}
				this.StartIndex = PacketDecoder.fieldsMemory.ReadByte();
				this.StartIndex = (this.StartIndex << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.EndIndex = PacketDecoder.fieldsMemory.ReadByte();
				this.EndIndex = (this.EndIndex << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.BitOffset = PacketDecoder.fieldsMemory.ReadByte();
				this.BitLength = PacketDecoder.fieldsMemory.ReadByte();
				this.Reserved = PacketDecoder.fieldsMemory.ReadByte();
				this.Reserved = (this.Reserved << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.Reserved = (this.Reserved << 8) + PacketDecoder.fieldsMemory.ReadByte();
				this.Reserved = (this.Reserved << 8) + PacketDecoder.fieldsMemory.ReadByte();
				PacketDecoder.fieldsMemory.Read(this.Extension, 0, 20);
				this.Display = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Flags = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Repeat = (byte)PacketDecoder.fieldsMemory.ReadByte();
				if((this.Flags & 1) == 1)
				{
					this.Present = true;
				}
				else
				{
					this.Present = false;
				}
				this.Terminator = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Mode = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.Action = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.SecondaryLength = (byte)PacketDecoder.fieldsMemory.ReadByte();
				PacketDecoder.fieldsMemory.Read(nameBuffer, 0, 10);
				this.LowText = PacketDecoder.ByteStrings.ReadText(nameBuffer, 0, 10);
				PacketDecoder.fieldsMemory.Read(nameBuffer, 0, 10);
				this.HighText = PacketDecoder.ByteStrings.ReadText(nameBuffer, 0, 10);
				this.Encoding = (byte)PacketDecoder.fieldsMemory.ReadByte();
				if(this.Encoding == 0)
				{
					this.Encoding = 77;
				}
				int repeatingByte = PacketDecoder.fieldsMemory.ReadByte();
				if(repeatingByte == 1)
				{
					this.Repeating = true;
				}
				else
				{
					this.Repeating = false;
				}
				this.Format = (byte)PacketDecoder.fieldsMemory.ReadByte();
				this.CipherMode = (byte)PacketDecoder.fieldsMemory.ReadByte();
			}
			/// <summary>
			/// Reads the given block of the codings file, 1024 bytes in, as 32 length-prefixed
			/// strings, and returns the one numbered reserved.
			/// </summary>
			private string ReadCoding(int block, int reserved)
			{
				string[] codings = new string[32];
				FileStream fileStream = new FileStream("codings.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);
				BinaryReader binaryReader = new BinaryReader(fileStream);
				int position = block * 1024;
				fileStream.Seek(position, SeekOrigin.Begin);
				for(int i = 0; i < 32; i++)
				{
					codings[i] = binaryReader.ReadString();
				}
				fileStream.Close();
				return codings[reserved];
			}
		}
		/// <summary>
		/// A protocol's record layout: up to 30 fields whose definitions live in the field image at
		/// FieldOffsets, nested or linked sub-protocols per field, and per-field Repeats and
		/// Matches that decoding adjusts. EndOffset, DataStart and the length values bound the
		/// bytes the fields may read. They belong to the current record, so one definition is
		/// reused record after record.
		/// </summary>
		public class ProtocolDefinition
		{
			private int slot;
			private byte[] buffer;
			public string Name;
			public byte[] Trailer;
			public int[] FieldOffsets;
			public FieldDefinition[] Fields;
			public bool Loaded;
			public ProtocolDefinition[] SubProtocols;
			public int[] Marks;
			public int[] Repeats;
			public int[] Matches;
			public ProtocolDefinition Parent;
			public int ByteLimit = 0;
			public int FixedLength = 0;
			public int DataStart;
			public int SubLength;
			public int ScanLength = 0;
			public int EndOffset = 0; // end of interpretation position
			/// <summary>
			/// Default sizes used by ApplyDefaultCount and passed down to sub-protocols; actions 7
			/// and 8 override them.
			/// </summary>
			public int ShortSize = 6;
			public int LongSize = 4;
			public int Level;
			public int Depth;
			public int Marker;
			public bool Flagged = false;
			public bool Reversed = false;
			private StringBuilder keyBuilder = new StringBuilder();
			private byte[] nameBuffer = new byte[40];
			public ProtocolDefinition()
			{
				Level = 0;
				Depth = 0;
				Marker = 0;
				Repeats = new int[30];
				Matches = new int[30];
				ByteLimit = 0;
				slot = 0;
				FixedLength = 0;
				ScanLength = 0;
				buffer = new byte[256];
				FieldOffsets = new int[30];
				Fields = new FieldDefinition[30];
				SubProtocols = new ProtocolDefinition[30];
				Marks = new int[30];
				Name = "";
				Trailer = new byte[25];
				Loaded = false;
				ShortSize = 6;
				LongSize = 4;
				for(int i = 0; i < 30; i++)
				{
					Fields[i] = new FieldDefinition();
					Repeats[i] = 1;
					Matches[i] = 1;
				}
			}
			/// <summary>
			/// Resets state for reloading. It walks the fields only up to the first zero field
			/// offset, the same point where Load stops.
			/// </summary>
			public void ClearState()
			{
				ByteLimit = 0;
				Name = "";
				Trailer[0] = 0;
				Loaded = false;
				ShortSize = 6;
				LongSize = 4;
				for(int i = 0; i < 30; i++)
				{
					if(FieldOffsets[i] == 0)
					{
						break;
					}
					FieldOffsets[i] = 0;
					Repeats[i] = 1;
					Matches[i] = 1;
					Fields[i].Reset();
				}
			}
			/// <summary>
			/// Lays out the 256-byte record block: the name in bytes 0 to 39, Trailer in 40 to 64,
			/// and 30 big-endian field block numbers from 65 to 184.
			/// </summary>
			public void FillHeader()
			{
				if(this.Name.Length != 0)
				{
					for(int i = 0; i < 40; i++)
					{
						if(this.Name.Length > i)
						{
							this.buffer[i] = (byte)this.Name[i];
						}
						else
						{
							this.buffer[i] = 0;
						}
					}
					this.Trailer.CopyTo(this.buffer, 40);
					int offset = 0;
					for(int i = 0; i < 30; i++)
					{
						this.buffer[65 + offset] = (byte)(this.FieldOffsets[i] >> 24 & 255);
						this.buffer[66 + offset] = (byte)(this.FieldOffsets[i] >> 16 & 255);
						this.buffer[67 + offset] = (byte)(this.FieldOffsets[i] >> 8 & 255);
						this.buffer[68 + offset] = (byte)(this.FieldOffsets[i] & 255);
						offset += 4;
					}
				}
			}
			/// <summary>
			/// Saves the record block, then each named field to its own block, recursing into
			/// nested structures (type 4). Linked protocols (type 11) are not saved from here.
			/// </summary>
			public void SaveDefinition()
			{
				this.FillHeader();
				this.SaveToDatabase();
				for(int i = 0; i < 30; i++)
				{
					if(Fields[i].FieldName.Length == 0)
					{
						break;
					}
					this.Fields[i].SaveToBuffer();
					this.Fields[i].WriteDefinition(this.FieldOffsets[i]);
					if(this.Fields[i].FieldType == 4)
					{
						this.SubProtocols[i].SaveDefinition();
					}
				}
			}
			/// <summary>
			/// Stores the record block at the slot for its name. It probes forward 256 bytes at a
			/// time past blocks holding another name, until it reaches an empty block or one with
			/// the same 40 name bytes, which is then overwritten.
			/// </summary>
			public void SaveToDatabase()
			{
				if(this.Name.Length != 0)
				{
					this.slot = PacketDecoder.SlotLocator.ComputeSlot(this.Name);
					if(this.slot != 0)
					{
						int position = this.slot << 8;
						PacketDecoder.recordsMemory.Seek(position, SeekOrigin.Begin);
						byte[] name = new byte[40];
						bool done = false;
						bool same = false;
						while(!done)
						{
							PacketDecoder.recordsMemory.Read(name, 0, 40);
							// Each peek reads 40 bytes and steps back, leaving the stream at the
							// block start for the write or the next step.
							PacketDecoder.recordsMemory.Seek(-40L, SeekOrigin.Current);
							if(name[0] == 0)
							{
								done = true;
							}
							else
							{
								same = true;
								for(int i = 0; i < 40; i++)
								{
									if(name[i] != this.buffer[i])
									{
										same = false;
									}
								}
								if(same)
								{
									done = true;
								}
								else
								{
									PacketDecoder.recordsMemory.Seek(256L, SeekOrigin.Current);
								}
							}
						}
						PacketDecoder.recordsMemory.Write(this.buffer, 0, 256);
					}
				}
			}
			/// <summary>
			/// Finds the record block for recordKey by the same probing as SaveToDatabase, stopping
			/// at an empty block when the key is absent. It then reads the name, trailer and field
			/// block numbers and each field's definition. A nested structure (type 4) loads the
			/// record keyed protocolName + field name; a linked protocol (type 11) loads field name
			/// + main. A missing key leaves the definition unchanged.
			/// </summary>
			public void Load(string protocolName, string recordKey)
			{
				if(recordKey.Length != 0)
				{
					this.slot = PacketDecoder.SlotLocator.ComputeSlot(recordKey);
					int position = this.slot << 8;
					bool done = false;
					bool notFound = false;
					bool same = false;
					PacketDecoder.recordsMemory.Seek(position, SeekOrigin.Begin);
					while(!done)
					{
						PacketDecoder.recordsMemory.Read(this.nameBuffer, 0, 40);
						string text = PacketDecoder.ByteStrings.ReadText(this.nameBuffer);
						PacketDecoder.recordsMemory.Seek(-40L, SeekOrigin.Current);
						if(text.Length > 0)
						{
							same = true;
							if(text != recordKey)
							{
								same = false;
							}
							if(same)
							{
								done = true;
							}
							else
							{
								PacketDecoder.recordsMemory.Seek(256L, SeekOrigin.Current);
							}
						}
						else
						{
							done = true;
							notFound = true;
						}
					}
					if(!notFound)
					{
						PacketDecoder.recordsMemory.Read(this.nameBuffer, 0, 40);
						this.Name = PacketDecoder.ByteStrings.ReadText(this.nameBuffer);
						PacketDecoder.recordsMemory.Read(this.Trailer, 0, 25);
						for(int i = 0; i < 30; i++)
						{
							this.FieldOffsets[i] = (PacketDecoder.recordsMemory.ReadByte() << 24) + (PacketDecoder.recordsMemory.ReadByte() << 16) + (PacketDecoder.recordsMemory.ReadByte() << 8) + PacketDecoder.recordsMemory.ReadByte();
						}
						for(int i = 0; i < 30; i++)
						{
							if(this.FieldOffsets[i] == 0)
							{
								break;
							}
							this.Fields[i].ReadDefinition(this.FieldOffsets[i]);
							if(this.Fields[i].FieldType == 4)
							{
								this.keyBuilder.Length = 0;
								this.keyBuilder.Append(protocolName);
								this.keyBuilder.Append(this.Fields[i].FieldName);
								this.SubProtocols[i] = new PacketDecoder.ProtocolDefinition();
								this.SubProtocols[i].Load(protocolName, this.keyBuilder.ToString());
							}
							if(this.Fields[i].FieldType == 11)
							{
								this.keyBuilder.Length = 0;
								this.keyBuilder.Append(this.Fields[i].FieldName);
								this.keyBuilder.Append("main");
								this.SubProtocols[i] = new PacketDecoder.ProtocolDefinition();
								this.SubProtocols[i].Load(this.Fields[i].FieldName, this.keyBuilder.ToString());
							}
							this.Repeats[i] = 1;
						}
					}
				}
			}
			/// <summary>
			/// Reads only the header of record block index; no field definitions are loaded.
			/// </summary>
			public void Load(int index)
			{
				int position = index << 8;
				PacketDecoder.recordsMemory.Seek(position, SeekOrigin.Begin);
				PacketDecoder.recordsMemory.Read(this.nameBuffer, 0, 40);
				this.Name = PacketDecoder.ByteStrings.ReadText(this.nameBuffer, 0, 40);
				if(this.Name.Length > 0)
				{
					PacketDecoder.recordsMemory.Read(this.Trailer, 0, 25);
					for(int i = 0; i < 30; i++)
					{
						this.FieldOffsets[i] = (PacketDecoder.recordsMemory.ReadByte() << 24) + (PacketDecoder.recordsMemory.ReadByte() << 16) + (PacketDecoder.recordsMemory.ReadByte() << 8) + PacketDecoder.recordsMemory.ReadByte();
					}
				}
			}
		}
		/// <summary>
		/// A protocol's 256-byte block in the protocol image. It holds the name, the record key in
		/// Description that Open loads the definition with, the byte order, a signature of up to
		/// six bytes, flags, and six parent slots that LoadProtocolLinks turns into link keys.
		/// Definition and StartPos are per-record decode state.
		/// </summary>
		public struct ProtocolEntry
		{
			public int Slot;
			public byte[] Block;
			public string Name;
			public byte[] Extra;
			public string Description;
			public int Checksum;
			public PacketDecoder.ProtocolEntry.ProtocolSlot[] Slots;
			public ProtocolDefinition Definition;
			public int Width;
			public int StartPos;
			public byte ByteOrder;
			private Label nameLabel;
			private Label descriptionLabel;
			public ComboBox Selector;
			public bool[] Flags;
			public byte SignatureLength;
			public byte[] Signature;
			private NestedLink[] links;

			/// <summary>
			/// A parent link: Label names the parent protocol and Code is the parent's selector
			/// value that leads to this protocol.
			/// </summary>
			public struct ProtocolSlot
			{
				public byte Kind;
				public byte[] Label;
				public int Code;
				public void Reset()
				{
					Kind = 0;
					Label[0] = 0;
					Code = 0;
				}
				public ProtocolSlot(int x)
				{
					Kind = 0;
					Label = new byte[14];
					Code = 0;
				}
			}
			public ProtocolEntry(int x)
			{
				Slot = 0;
				Block = new byte[256];
				Name = "";
				Extra = new byte[35];
				Description = "";
				Checksum = 0;
				Slots = new ProtocolSlot[6];
				for(int i = 0; i < 6; i++)
				{
					Slots [i] = new ProtocolSlot(1);
				}
				Definition = new ProtocolDefinition();
				Width = 0;
				StartPos = 0;
				ByteOrder = 0;
				nameLabel = null;
				descriptionLabel = null;
				Selector = null;
				Flags = new bool[6];
				SignatureLength = 0;
				Signature = new byte[6];
				links = null;
			}
			/// <summary>
			/// Loads block index and, when the block is named, its definition keyed by Description.
			/// </summary>
			public void Open(int index)
			{
				Read(index);
				if(this.Name.Length > 0)
				{
					Definition.ClearState();
					Definition.Load(this.Name, this.Description);
				}
			}
			/// <summary>
			/// Returns true only when a name is given, does not start with ?, and its block exists;
			/// the definition is then cleared and loaded. Otherwise no definition is loaded.
			/// </summary>
			public bool Open(string name)
			{
				bool found = false;
				bool empty = name.Length == 0;
				bool opened;
				bool unknown;
				if(empty)
				{
					opened = false;
				}
				else
				{
					unknown = (name [0] == '?');
					if(unknown)
					{
						opened = false;
					}
					else
					{
						if(name.Length > 0)
						{
							found = Read(name);
							if(found)
							{
								Definition.ClearState();
								Definition.Load(name, this.Description);
								opened = true;
							}
							else
							{
								opened = false;
							}
						}
						else
						{
							opened = false;
						}
					}
				}
				return opened;
			}		
			public void Reload()
			{
				Definition.Load(Name, this.Description);
			}
			/// <summary>
			/// Lays out the block: name 0 to 13, Extra 14 to 48, Description 49 to 68, byte order
			/// 69, Flags[0] at 70, signature length 71 and signature bytes 72 to 77. Flags[4], [5],
			/// [1], [2] and [3] go at 84 to 88 and the checksum at 89 and 90. Six 20-byte slots
			/// from 91 hold a label, a big-endian code and a kind. Slots with empty labels leave
			/// their bytes as they were.
			/// </summary>
			public void SaveBlock()
			{
				if(this.Name.Length != 0)
				{
					for(int i = 0; i < 14; i++)
					{
						if(this.Name.Length > i)
						{
							this.Block [i] = (byte) this.Name[i];
						}
						else
						{
							this.Block [i] = 0;
						}
					}
					this.Extra.CopyTo(this.Block, 14);
					for(int i = 0; i < 20; i++)
					{
						if(this.Description.Length > i)
						{
							Block[49 + i] = (byte) this.Description[i];
						}
						else
						{
							Block[49 + i] = 0;
						}
					}
					Block[69] = this.ByteOrder;
					if(this.Flags [0])
					{
						this.Block[70] = 1;
					}
					else
					{
						this.Block[70] = 0;
					}
					this.Block[71] = this.SignatureLength;
					for(int i = 0; i < 6; i++)
					{
						this.Block[72 + i] = this.Signature[i];
					}
					if(this.Flags [4])
					{
						this.Block[84] = 1;
					}
					else
					{
						this.Block[84] = 0;
					}
					if(this.Flags [5])
					{
						this.Block[85] = 1;
					}
					else
					{
						this.Block[85] = 0;
					}
					if(this.Flags [1])
					{
						this.Block[86] = 1;
					}
					else
					{
						this.Block[86] = 0;
					}
					if(this.Flags [2])
					{
						this.Block[87] = 1;
					}
					else
					{
						this.Block[87] = 0;
					}
					if(this.Flags [3])
					{
						this.Block[88] = 1;
					}
					else
					{
						this.Block[88] = 0;
					}
					this.Block[89] = (byte) (this.Checksum >> 8 & 255);
					this.Block[90] = (byte) (this.Checksum & 255);
					for(int i = 0; i < 6; i++)
					{
						if(this.Slots [i].Label[0] != 0)
						{
							this.Slots[i].Label.CopyTo(this.Block, 91 + i * 20);
							this.Block[105 + i * 20] = (byte) (this.Slots[i].Code >> 24 & 255);
							this.Block[106 + i * 20] = (byte) (this.Slots[i].Code >> 16 & 255);
							this.Block[107 + i * 20] = (byte) (this.Slots[i].Code >> 8 & 255);
							this.Block[108 + i * 20] = (byte) (this.Slots[i].Code & 255);
							this.Block[109 + i * 20] = this.Slots[i].Kind;
						}
					}
				}
			}
			/// <summary>
			/// Stores Block at the slot for Name, probing like SaveToDatabase but comparing 14 name
			/// bytes. SaveBlock must run first. Any exception ends the write and is discarded.
			/// </summary>
			public void WriteBlock()
			{
				if(this.Name.Length != 0)
				{
					try
					{
						this.Slot = PacketDecoder.SlotLocator.ComputeSlot(this.Name);
						int position = this.Slot << 8;
						PacketDecoder.protocolsMemory.Seek(position, SeekOrigin.Begin);
						byte[] name = new byte[14];
						bool done = false;
						bool same = false;
						while(!done)
						{
							PacketDecoder.protocolsMemory.Read(name, 0, 14);
							PacketDecoder.protocolsMemory.Seek(-14L, SeekOrigin.Current);
							if(name[0] == 0)
							{
								done = true;
							}
							else
							{
								same = true;
								for(int i = 0; i < 14; i++)
								{
									if(name[i] != this.Block[i])
									{
										same = false;
									}
								}
								if(same)
								{
									done = true;
								}
								else
								{
									PacketDecoder.protocolsMemory.Seek(256L, SeekOrigin.Current);
								}
							}
						}
						PacketDecoder.protocolsMemory.Write(this.Block, 0, 256);
					}
					catch
					{
					}
				}
			}
			/// <summary>
			/// Probes from the name's slot past blocks of other names. An empty block means the
			/// name is absent and returns false. A hit reads the block in the SaveBlock layout,
			/// skipping bytes 78 to 83 and each slot's last byte.
			/// </summary>
			public bool Read(string name)
			{
				string text;
				this.Slot = PacketDecoder.SlotLocator.ComputeSlot(name);
		
				int position = this.Slot << 8;
				PacketDecoder.protocolsMemory.Seek(position, SeekOrigin.Begin);
				bool done = false;
				bool same = false;
				while(!done)
				{
					PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 14);
					text = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
					PacketDecoder.protocolsMemory.Seek(-14L, SeekOrigin.Current);
					if(text.Length > 0)
					{
						same = true;
						if(text != name)
						{
							same = false;
						}
						if(same)
						{
							done = true;
						}
						else
						{						
							PacketDecoder.protocolsMemory.Seek(256L, SeekOrigin.Current);
						}
					}
					else
					{
						done = true;
						return false;
					}
				}
				PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 14);
				Name = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
				PacketDecoder.protocolsMemory.Read(Extra, 0, 35);
				PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 20);
				Description = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
				ByteOrder = (byte)PacketDecoder.protocolsMemory.ReadByte();
				byte[] scratch = new byte[20];
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[0] = true;
				}
				else
				{
					Flags[0] = false;
				}
				SignatureLength = (byte)PacketDecoder.protocolsMemory.ReadByte();
				for(int i = 0; i < 6; i++)
				{
					Signature[i] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				}
				PacketDecoder.protocolsMemory.Read(scratch, 0, 6);
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[4] = true;
				}
				else
				{
					Flags[4] = false;
				}
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[5] = true;
				}
				else
				{
					Flags[5] = false;
				}
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[1] = true;
				}
				else
				{
					Flags[1] = false;
				}
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[2] = true;
				}
				else
				{
					Flags[2] = false;
				}
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[3] = true;
				}
				else
				{
					Flags[3] = false;
				}
				Checksum = PacketDecoder.protocolsMemory.ReadByte();
				Checksum = (Checksum << 8) + PacketDecoder.protocolsMemory.ReadByte();
				for(int i = 0; i < 6; i++)
				{
					PacketDecoder.protocolsMemory.Read(Slots[i].Label, 0, 14);
					Slots[i].Code = PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Kind = (byte)PacketDecoder.protocolsMemory.ReadByte();
					PacketDecoder.protocolsMemory.Read(scratch, 0, 1);
				}	
				return true;
			}

			/// <summary>
			/// Reads block index directly. An empty name returns true with Name empty and the rest
			/// of the entry left as it was, which callers detect by checking the name.
			/// </summary>
			public bool Read(int index)
			{
				byte[] scratch = new byte[20];
				PacketDecoder.protocolsMemory.Seek(index << 8, SeekOrigin.Begin);
				PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 14);
				Name = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
				if(Name.Length == 0)
				{
					return true;
				}
				PacketDecoder.protocolsMemory.Read(this.Extra, 0, 35);
				PacketDecoder.protocolsMemory.Read(PacketDecoder.nameBuffer, 0, 20);
				Description = PacketDecoder.ByteStrings.ReadText(PacketDecoder.nameBuffer);
				ByteOrder = (byte)PacketDecoder.protocolsMemory.ReadByte();
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[0] = true;
				}
				else
				{
					Flags[0] = false;
				}
				SignatureLength = (byte)PacketDecoder.protocolsMemory.ReadByte();
				for(int i = 0; i < 6; i++)
				{
					Signature[i] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				}
				PacketDecoder.protocolsMemory.Read(scratch, 0, 6);
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[4] = true;
				}
				else
				{
					Flags[4] = false;
				}
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[5] = true;
				}
				else
				{
					Flags[5] = false;
				}
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[1] = true;
				}
				else
				{
					Flags[1] = false;
				}
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[2] = true;
				}
				else
				{
					Flags[2] = false;
				}
				scratch[0] = (byte)PacketDecoder.protocolsMemory.ReadByte();
				if(scratch[0] == 1)
				{
					Flags[3] = true;
				}
				else
				{
					Flags[3] = false;
				}
				Checksum = PacketDecoder.protocolsMemory.ReadByte();
				Checksum = (Checksum << 8) + PacketDecoder.protocolsMemory.ReadByte();
				for(int i = 0; i < 6; i++)
				{
					PacketDecoder.protocolsMemory.Read(Slots[i].Label, 0, 14);
					Slots[i].Code = PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Code = (Slots[i].Code << 8) + PacketDecoder.protocolsMemory.ReadByte();
					Slots[i].Kind = (byte)PacketDecoder.protocolsMemory.ReadByte();
					PacketDecoder.protocolsMemory.Read(scratch, 0, 1);
				}
				return true;
			}
		}
		/// <summary>
		/// A block of up to 32 coding strings from the codings file, at 1024 bytes per block. Count
		/// holds how many are non-empty after Load().
		/// </summary>
		public class CodingTable
		{
			public int Block;
			public int Count;
		
			public void Load()
			{
				System.IO.FileStream fileStream = new System.IO.FileStream(Application.StartupPath + "\\codings.db1", FileMode.OpenOrCreate, FileAccess.ReadWrite);
				System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileStream);
				this.Offset = this.Block * 1024;
				fileStream.Seek(this.Offset, SeekOrigin.Begin);
				this.Count = 0;
				try
				{
					for(int i = 0; i < 32; i++)
					{
						this.Codings[i] = binaryReader.ReadString();
					
						if(this.Codings[i].Length > 0)
						{
							this.Count++;
						}
					}
				}
				finally
				{
					fileStream.Close();
				}
			}
			/// <summary>
			/// Reads the 32 strings of the given block from an open reader, without updating Count.
			/// </summary>
			public void Load(System.IO.BinaryReader reader, int block)
			{
				this.Offset = block * 1024;
				reader.BaseStream.Seek(this.Offset, SeekOrigin.Begin);

				for(int i = 0; i < 32; i++)
				{
					this.Codings[i] = reader.ReadString();
				}
			}

			public int Offset = 0;
			public byte[] Buffer = new byte[1024];
			public string[] Codings = new string[32];
		}
		public class SlotLocator
		{
			/// <summary>
			/// Hashes a name to a block number from its first three to five characters: (c0 - 'A')
			/// × 80 + (c1 - '0') × 40 + (c2 - '0') × 20, plus c3 - '1' and c4 - '1' when present.
			/// TCP gives 19 × 80 + 19 × 40 + 32 × 20 = 2920. Results of 0 or less become 1, and
			/// results over 4000 drop by 4000. Names need at least three characters.
			/// </summary>
			public static int ComputeSlot(string name)
			{
				int slot = (name[0] - 65) * 80 + (name[1] - 48) * 40 + (name[2] - 48) * 20;
				if(name.Length > 3)
				{
					slot += name[3] - 49;
					if(name.Length > 4)
					{
						slot += name[4] - 49;
					}
				}
				if(slot <= 0)
				{
					slot = 1;
				}
				if(slot > 4000)
				{
					slot -= 4000;
				}
				return slot;
			}
		}
		/// <summary>
		/// Byte and text conversions for fixed-width name fields and record text. Every text reader
		/// clears the single shared builder before use and returns a new string.
		/// </summary>
		public class ByteStrings
		{
			/// <summary>
			/// Equal only when both arrays have the same length and the same bytes.
			/// </summary>
			public static bool BytesEqual(ref byte[] first, ref byte[] second)
			{
				int length = first.Length;
				bool result;
				if(length != second.Length)
				{
					result = false;
				}
				else
				{
					for(int i = 0; i < length; i++)
					{
						if(first[i] != second[i])
						{
							result = false;
							return result;
						}
					}
					result = true;
				}
				return result;
			}
			//Compare the first x and y (till length of each string (or length of first 
			//if length differ)) characters/bytes
			public static bool PrefixMatches(string x, string y)
			{
				// An empty y never matches, while an empty x matches any non-empty y. HTTP/1.1
				// against HTTP matches.
				int length = x.Length;
				int otherLength = y.Length;
				bool result;
				if(otherLength == 0)
				{
					result = false;
				}
				else
				{					
					if(otherLength < length)
					{
						length = otherLength;
					}
					for(int i = 0; i < length; i++)
					{
						if(x[i] != y[i])
						{
							result = false;
							return result;
						}
					}
					result = true;
				}
				return result;
			}

			/// <summary>
			/// Compares first with the given row of a two-dimensional table over first's length.
			/// </summary>
			public static bool BytesEqual(ref byte[] first, ref byte[,] second, int row)
			{
				int length = first.Length;
				for(int i = 0; i < length; i++)
				{
					if(first[i] != second[row, i])
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Copies each character as one byte and zero-fills the rest. The text must fit in
			/// bytes.
			/// </summary>
			public static void ToBytes(ref byte[] bytes, string text)
			{
				int length = bytes.Length;
				int copied = 0;
				while(copied < text.Length)
				{
					bytes[copied] = (byte)text[copied];
					copied++;
				}
				
				if(text.Length < length)
				{
					for(int i = copied; i < length; i++)
					{
						bytes[i] = 0;
					}
				}
			}

			/// <summary>
			/// Joins two zero-terminated byte names into a new 40-byte array.
			/// </summary>
			public static byte[] JoinBytes(ref byte[] first, ref byte[] second)
			{
				byte[] joined = new byte[40];
				int i = 0;

				while (i < first.Length)
				{
					if (first[i] == 0)
					{
						break;
					}
					joined[i] = first[i];
					i++;
				}
				int j = 0;
				while (j < second.Length)
				{
					if (second[j] == 0)
					{
						break;
					}
					if (j > 39)
					{
						return joined;
					}
					joined[i + j] = second[j];
					j++;
				}
				return joined;
			}
			/// <summary>
			/// Copies up to length characters as bytes into a new zero-padded array.
			/// </summary>
			public static byte[] ToBytes(string text, int length)
			{
				byte[] bytes = new byte[length];
				int copied = 0;
				while(copied < text.Length && copied < length)
				{
					bytes[copied] = (byte)text[copied];
					copied++;
				}
				if(text.Length < length)
				{
					for(int i = copied; i < length; i++)
					{
						bytes[i] = 0;
					}
				}
				return bytes;
			}
			/// <summary>
			/// Reads characters up to the first zero byte or the end of the array.
			/// </summary>
			public static string ReadText(byte[] bytes)
			{
				builder.Length = 0;
				for(int i = 0; i < bytes.Length; i++)
				{
					if(bytes[i] == 0)
					{
						return builder.ToString();
					}
					builder.Append((char)bytes[i]);
				}
				return builder.ToString();
			}

			/// <summary>
			/// Reads zero-terminated text from position, two bytes per character with the low byte
			/// first when wide is 1. Leaves position just past the terminator.
			/// </summary>
			public static string ReadText(byte[] bytes, ref int position, byte wide)
			{
				builder.Length = 0;
				int consumed = 0;
				int step;
				if (wide == 1)
				{
					step = 2;
				}
				else
				{
					step = 1;
				}
				for (int i = position; i < bytes.Length; i += step)
				{
					if (bytes[i] == 0)
					{
						position = i + step;
						return builder.ToString();
					}
					consumed += step;
					if (wide == 1)
					{
						char value = (char) (bytes[i] + (bytes[i + 1] << 8));
						builder.Append(value);
					}
					else
					{
						builder.Append((char)bytes[i]);
					}
				}
				position += consumed + 1;
				return builder.ToString();
			}
			/// <summary>
			/// Keeps the opening byte and reads through the next byte 34, a double quote, leaving
			/// position just after it.
			/// </summary>
			public static string ReadQuoted(byte[] bytes, ref int position)
			{
				builder.Length = 0;
				int consumed = 0;
				builder.Append((char)bytes[position]);
				position++;
				for(int i = position; i < bytes.Length; i++)
				{
					if(bytes[i] == 34)
					{
						builder.Append((char)bytes[i]);
						position = i + 1;
						return builder.ToString();
					}
					consumed++;
					builder.Append((char)bytes[i]);
				}
				position += consumed + 1;
				return builder.ToString();
			}

			/// <summary>
			/// Like the zero-terminated reader, but stops at the given terminator byte.
			/// </summary>
			public static string ReadText(byte[] bytes, ref int position, byte wide, byte terminator)
			{
				builder.Length = 0;
				int consumed = 0;
				int step;
				if(wide == 1)
				{
					step = 2;
				}
				else
				{
					step = 1;
				}
				for(int i = position; i < bytes.Length; i += step)
				{
					if(bytes[i] == terminator)
					{
						position = i + step;
						return builder.ToString();
					}
					consumed += step;
					if(wide == 1)
					{
						char value = (char)(bytes[i] + (bytes[i + 1] << 8));
						builder.Append(value);
					}
					else
					{
						builder.Append((char)bytes[i]);
					}
				}
				position += consumed + 1;
				return builder.ToString();
			}
			/// <summary>
			/// Stops at the byte pair first then second, leaving position just after both.
			/// </summary>
			public static string ReadText(byte[] bytes, ref int position, byte wide, byte first, byte second)
			{
				builder.Length = 0;
				int consumed = 0;
				for(int i = position; i < bytes.Length; i++)
				{
					if(bytes[i] == first && bytes[i + 1] == second)
					{
						position = i + 2;
						return builder.ToString();
					}
					consumed++;
					builder.Append((char)bytes[i]);
				}
				position += consumed + 1;
				return builder.ToString();
			}
			/// <summary>
			/// Reads up to length bytes from start, stopping at a zero byte or past index width,
			/// the last readable index.
			/// </summary>
			public static string ReadText(byte[] bytes, int start, int length, int width)
			{
				builder.Length = 0;
				for(int i = start; i < start + length; i++)
				{
					if(i > width)
					{
						return builder.ToString();
					}
					if(bytes[i] == 0)
					{
						return builder.ToString();
					}
					builder.Append((char)bytes[i]);
				}
				return builder.ToString();
			}
			public static string ReadText(byte[] bytes, int start, int length)
			{
				builder.Length = 0;
				for(int i = start; i < start + length; i++)
				{
					if(bytes[i] == 0)
					{
						return builder.ToString();
					}
					builder.Append((char)bytes[i]);
				}
				return builder.ToString();
			}

			/// <summary>
			/// Rebuilds text from bytes, dropping zero bytes, over at most the current length of
			/// text.
			/// </summary>
			public static void ReadText(byte[] bytes, ref string text)
			{
				builder.Length = 0;
				int length = bytes.Length;
				if(text.Length < length)
				{
					length = text.Length;
				}
				for(int i = 0; i < length; i++)
				{
					if(bytes[i] != 0)
					{
						builder.Append((char)bytes[i]);
					}
				}
				text = builder.ToString();
			}

			/// <summary>
			/// Writes at most length characters of text into bytes from start, and zero-fills the
			/// rest of that span.
			/// </summary>
			public static void ToBytes(ref byte[] bytes, int start, int length, string text)
			{
				int i;
				for(i = 0; i < text.Length && i < length; i++)
				{
					bytes[start + i] = (byte)text[i];
				}
				
				if(text.Length < length)
				{
					for(int j = i; j < length; j++)
					{
						bytes[start + j] = 0;
					}
				}
			}
			/// <summary>
			/// Reads exactly length bytes from position, dropping zero bytes, and advances position
			/// by length.
			/// </summary>
			public static void ReadText(byte[] bytes, ref int position, int length, ref StringBuilder text)
			{
				text.Length = 0;
				for(int i = 0; i < length; i++)
				{
					if(bytes[position] != 0)
					{
						text.Append((char)bytes[position]);
					}
					position++;
				}
			}
			
			public static void ReadText(byte[] bytes, int start, int length, ref string text)
			{
				builder.Length = 0;
				for(int i = 0; i < length; i++)
				{
					if(bytes[start + i] != 0)
					{
						builder.Append((char)bytes[start + i]);
					}
				}
				text = builder.ToString();
			}

			/// <summary>
			/// Big-endian: bytes 01 00 with length 2 give 256.
			/// </summary>
			public static void ReadUInt(byte[] bytes, int start, int length, ref int value)
			{
				value = 0;
				for(int i = 0; i < length; i++)
				{
					value = (value << 8) + bytes[start + i];
				}
			}

			public static void ReadUShort(byte[] bytes, int start, int length, ref ushort value)
			{
				value = 0;
				for(int i = 0; i < length; i++)
				{
					value = (ushort)((value << 8) + bytes[start + i]);
				}
			}
			private static StringBuilder builder = new StringBuilder();
		}
		/// <summary>
		/// Summary of selected records that share one layer chain: total bytes, hit count, their
		/// index positions in Children, and a snapshot rule taken from the first such record.
		/// </summary>
		public struct CacheEntry
		{
			public string[] Values;
			public int Total;
			public int Hits;
			public ProtocolRule Rule;
			public int LastField;
			public IntSequence Children;
		}
		public struct FieldSnapshot
		{
			public ushort Value;
			public string Name;
			public byte Separator;
			public string ValueText;
			public string HexText;
		}
		/// <summary>
		/// The six 32-bit values at the start of a capture file. Only LinkType is used, to pick the
		/// first layer.
		/// </summary>
		public struct PacketHeader
		{
			public int Magic;
			public int Major;
			public int Minor;
			public int Reserved;
			public int HeaderFlags;
			public int LinkType;
		}
		/// <summary>
		/// One queued field for BuildTree: owner and protocol names to place it, plus the byte
		/// range and value texts for its node.
		/// </summary>
		public struct DecodedRecord
		{
			public string Protocol;
			public string Owner;
			public bool IsHeader;
			public int Index;
			public string FieldName;
			public FieldDefinition Definition;
			public int ValueStart;
			public int ValueEnd;
			public string[] Values;
			public int FirstValue;
			public int ValueCount;
			public byte Kind;
			public bool Matched;
		}
		/// <summary>
		/// One cell of a protocol-chain criterion. IsMatch ends the comparison at that column as a
		/// pass.
		/// </summary>
		public struct FieldMatch
		{
			public FieldValue Field;
			public bool IsMatch;
		}
		public struct NestedLink
		{
			public string Key;
			public ProtocolDefinition Target;
			public int LinkIndex;
		}
		/// <summary>
		/// The four 32-bit values of a record header, read back from the index by LoadRecordIndex.
		/// Length is the stored body length.
		/// </summary>
		public struct RecordInfo
		{
			public uint Seconds;
			public uint Fraction;
			public uint Length;
			public uint Reserved;
		}
	}
}
