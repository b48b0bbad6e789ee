using System.IO;

namespace DBS
{
    public class IntSequence
    {
        public int[] Values;
        public int[] Positions;
        private MemoryStream stream;
        private BinaryWriter writer;
        private BinaryReader reader;

        private int readIndex = 0;

        public int LastIndex = -1;

        public IntSequence()
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream);
            reader = new BinaryReader(stream);
        }

        public void Append(int value)
        {
            LastIndex++;
            writer.Write(value);
        }

        public IntSequence Merge(IntSequence other)
        {
            readIndex = 0;
            other.readIndex = 0;

            IntSequence result = new IntSequence();
            int current = ReadNext();
            int otherCurrent = other.ReadNext();

            while (current != -1 && otherCurrent != -1)
            {
                if (current < otherCurrent)
                {
                    result.Append(current);
                    current = ReadNext();
                    continue;
                }

                if (current == otherCurrent)
                {
                    result.Append(current);
                    current = ReadNext();
                    otherCurrent = other.ReadNext();
                    continue;
                }

                result.Append(otherCurrent);
                otherCurrent = other.ReadNext();
            }

            while (current != -1)
            {
                result.Append(current);
                current = ReadNext();
            }

            while (otherCurrent != -1)
            {
                result.Append(otherCurrent);
                otherCurrent = other.ReadNext();
            }

            return result;
        }

        public void Rewind()
        {
            readIndex = 0;
        }

        public int ReadNext()
        {
            stream.Position = readIndex << 2;
            if (stream.Position >= stream.Length)
            {
                return -1;
            }

            readIndex++;
            return reader.ReadInt32();
        }

        public int ReadAt(int index)
        {
            stream.Position = index << 2;
            return reader.ReadInt32();
        }

        public int ReadBlock(int index, int count)
        {
            Values = new int[count];

            stream.Position = index << 2;

            for (int i = 0; i < count; i++)
            {
                if (stream.Position == stream.Length)
                {
                    return i;
                }

                Values[i] = reader.ReadInt32();
            }

            return count;
        }

        public int FilterForward(PacketDecoder decoder, int index, int count)
        {
            Values = new int[count];
            Positions = new int[count];

            stream.Position = index << 2;

            bool passes;

            int position = index - 1;
            int value = 0;
            int found = 0;

            while (found < count)
            {
                if (stream.Position == stream.Length)
                {
                    return found;
                }

                position++;
                value = reader.ReadInt32();
                decoder.LoadRecordIndex(value);

                passes = decoder.PassesFilters();

                if (!passes)
                {
                    continue;
                }

                Values[found] = value;
                Positions[found] = position;
                found++;
            }

            return count;
        }

        public int FilterBackward(PacketDecoder decoder, int endIndex, int count)
        {
            Values = new int[count];
            Positions = new int[count];

            bool passes;

            int value = 0;
            int slot = count - 1;

            while (slot >= 0)
            {
                endIndex--;
                if (endIndex < 0)
                {
                    return slot;
                }

                stream.Position = endIndex << 2;
                value = reader.ReadInt32();
                decoder.LoadRecordIndex(value);

                passes = decoder.PassesFilters();

                if (!passes)
                {
                    continue;
                }

                Values[slot] = value;
                Positions[slot] = endIndex;
                slot--;
            }

            return count;
        }
    }
}
