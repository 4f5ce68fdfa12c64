// Stand-in for the members of the Pkcs11Interop 4.x high-level API that the app calls
// (Pkcs11, Slot, Session, ObjectAttribute). 4.x is not served here; every call is handed on
// to Pkcs11Interop 5.3.0, which does the work against the PKCS#11 library.
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Pkcs11Interop.Common;

namespace Net.Pkcs11Interop.HighLevelAPI
{
    public class Pkcs11 : IDisposable
    {
        internal static readonly Pkcs11InteropFactories Factories = new Pkcs11InteropFactories();

        private readonly IPkcs11Library library;

        public Pkcs11(string libraryPath, AppType appType)
        {
            library = Factories.Pkcs11LibraryFactory.LoadPkcs11Library(Factories, libraryPath, appType);
        }

        public List<Slot> GetSlotList(SlotsType slotsType)
        {
            return library.GetSlotList(slotsType).Select(slot => new Slot(slot)).ToList();
        }

        public void Dispose()
        {
            library.Dispose();
        }
    }

    public class Slot
    {
        private readonly ISlot slot;

        internal Slot(ISlot slot)
        {
            this.slot = slot;
        }

        public Session OpenSession(SessionType sessionType)
        {
            return new Session(slot.OpenSession(sessionType));
        }
    }

    public class Session : IDisposable
    {
        private readonly ISession session;

        internal Session(ISession session)
        {
            this.session = session;
        }

        /// <summary>
        /// Returns Pkcs11Interop 5.x's IObjectHandle, whereas the 4.x Session.CreateObject returns
        /// its own ObjectHandle class.
        /// </summary>
        public IObjectHandle CreateObject(List<ObjectAttribute> attributes)
        {
            return session.CreateObject(attributes.Select(attribute => attribute.Attribute).ToList());
        }

        public void Dispose()
        {
            session.Dispose();
        }
    }

    /// <summary>
    /// Only CKO, CKC, bool and byte array values are taken here; the 4.x ObjectAttribute also takes
    /// ulong, string and DateTime ones.
    /// </summary>
    public class ObjectAttribute
    {
        internal IObjectAttribute Attribute { get; }

        public ObjectAttribute(CKA type, CKO value)
        {
            Attribute = Pkcs11.Factories.ObjectAttributeFactory.Create(type, value);
        }

        public ObjectAttribute(CKA type, CKC value)
        {
            Attribute = Pkcs11.Factories.ObjectAttributeFactory.Create(type, value);
        }

        public ObjectAttribute(CKA type, bool value)
        {
            Attribute = Pkcs11.Factories.ObjectAttributeFactory.Create(type, value);
        }

        public ObjectAttribute(CKA type, byte[] value)
        {
            Attribute = Pkcs11.Factories.ObjectAttributeFactory.Create(type, value);
        }
    }
}
