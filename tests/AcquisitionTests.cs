/*
 * Tests the acquisition API against a simulated scanner, covering descriptors, the capture loop,
 * item availability, quality bypass, listener behaviour and closing. xUnit builds a new class
 * instance for each test, so each test starts with a fresh events field. Most tests obtain their
 * acquisition from events.Open and then assert on the States, Items, Frames and Closings it
 * exposes. Step runs one capture round and returns the prompt shown after starting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralsalio.prinora.api;
using Xunit;
using T = ralsalio.prinora.api.BiometricItemType;
using S = ralsalio.prinora.api.BiometricItemState;

namespace ralsalio.prinora.api.Tests
{
    public class AcquisitionTests
    {
        private readonly Recorder events = new Recorder();

        /// <summary>
        /// Must list the items in enum declaration order. Assertions filter Enum.GetValues, which
        /// yields values in that order, and each change notification is compared to this array
        /// element by element.
        /// </summary>
        private static readonly T[] RightFour = { T.BIOITEM_TYPE_FLAT_RIGHT_FORE, T.BIOITEM_TYPE_FLAT_RIGHT_MIDDLE, T.BIOITEM_TYPE_FLAT_RIGHT_RING, T.BIOITEM_TYPE_FLAT_RIGHT_LITTLE };

        /// <summary>
        /// The prompt is read between the two calls, while it still names the slap expected. Read
        /// after CaptureImage, it would show the outcome instead, such as CONTROL_LOW_QUALITY.
        /// </summary>
        private static AcquisitionInformation Step(Acquisition acq)
        {
            acq.StartOrContinue();
            AcquisitionInformation prompt = acq.GetAcquisitionInformation();
            acq.CaptureImage();
            return prompt;
        }

        [Fact]
        public void DescriptorsActivateTheirTypesItems()
        {
            AcquisitionDescriptor right = new AcquisitionDescriptor(AcquisitionType.SLAP_RIGHT_FOUR);
            AcquisitionDescriptor copy = new AcquisitionDescriptor(right);
            AcquisitionDescriptor none = new AcquisitionDescriptor();
            copy.SetItemActivation(T.BIOITEM_TYPE_FLAT_RIGHT_FORE, false);
            none.SetItemActivation(T.BIOITEM_TYPE_HAND_LEFT, true);

            // The source still activates all four fingers, even though the copy dropped the
            // forefinger.
            Assert.Equal(RightFour, Enum.GetValues(typeof(T)).Cast<T>().Where(right.IsActivated).ToArray());
            Assert.False(copy.IsActivated(T.BIOITEM_TYPE_FLAT_RIGHT_FORE));
            Assert.True(copy.IsActivated(T.BIOITEM_TYPE_FLAT_RIGHT_LITTLE));
            Assert.Equal(new[] { T.BIOITEM_TYPE_HAND_LEFT }, Enum.GetValues(typeof(T)).Cast<T>().Where(none.IsActivated).ToArray());
            Assert.True(new AcquisitionDescriptor(AcquisitionType.SLAP_ROLLED_PALM_ALL).IsActivated(T.BIOITEM_TYPE_PALM_RIGHT_LOWER));
            Assert.False(new AcquisitionDescriptor(AcquisitionType.ROLLED_ALL).IsActivated(T.BIOITEM_TYPE_FLAT_LEFT_THUMB));
        }

        [Fact]
        public void AnAcquisitionNeedsAnInitializedScanner()
        {
            Core core = Recorder.NewCore(events, LogLevel.DEBUG, "STUB/DEVICES=SIM-1");
            AcquisitionDescriptor slaps = new AcquisitionDescriptor(AcquisitionType.SLAP_ALL);
            // Creating an acquisition fails until the scanner has been initialized.
            Assert.Throws<DeviceErrorException>(() => core.CreateAcquisition(slaps, "SIM-1"));
            core.InitializeDevice("SIM-1");

            Acquisition acq = core.CreateAcquisition(slaps, "SIM-1");
            // A null device is accepted at creation and only fails once the acquisition is
            // started.
            Acquisition deviceless = core.CreateAcquisition(slaps, null);

            Assert.Equal("SIM-1", acq.GetDeviceID());
            Assert.Same(core, acq.GetCore());
            Assert.Equal(AcquisitionState.WAITING_FOR_START, acq.GetAcquisitionState());
            Assert.Equal(AcquisitionInformation.WAITING_ACQUISITION, acq.GetAcquisitionInformation());
            Assert.Throws<DeviceErrorException>(() => deviceless.StartOrContinue());
        }

        [Fact]
        public void ASlapAcquisitionRunsToItsEnd()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_ALL);
            Assert.Throws<FeatureUnavailableException>(() => acq.CaptureImage());

            // SLAP_ALL takes exactly three rounds: right slap, left slap, then thumbs.
            AcquisitionInformation[] prompts = { Step(acq), Step(acq), Step(acq) };

            Assert.Equal(new[] { AcquisitionInformation.WAITING_RIGHT_SLAP, AcquisitionInformation.WAITING_LEFT_SLAP, AcquisitionInformation.WAITING_SLAP_THUMBS }, prompts);
            Assert.Equal(AcquisitionState.COMPLETED, acq.GetAcquisitionState());
            Assert.Equal(AcquisitionInformation.ACQUISITION_COMPLETED, acq.GetAcquisitionInformation());
            AcquisitionState[] step = { AcquisitionState.CAPTURING_DATA, AcquisitionState.PROCESSING, AcquisitionState.WAITING_FOR_ACTION };
            // Each round records three states, except that the last round ends in COMPLETED
            // instead of WAITING_FOR_ACTION. That gives 3 + 3 + 2 + 1 = 9 states.
            Assert.Equal(step.Concat(step).Concat(step.Take(2)).Concat(new[] { AcquisitionState.COMPLETED }), events.States);
            Assert.Throws<FeatureUnavailableException>(() => acq.StartOrContinue());
        }

        [Fact]
        public void AbortPutsPresentedItemsBack()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_RIGHT_FOUR);
            acq.StartOrContinue();

            acq.Abort();

            Assert.Equal(AcquisitionState.ABORTED, acq.GetAcquisitionState());
            Assert.Equal(AcquisitionInformation.ACQUISITION_ABORTED, acq.GetAcquisitionInformation());
            // Abort returns every presented item to UNACQUIRED rather than leaving it in
            // acquisition.
            Assert.All(RightFour, item => Assert.Equal(S.UNACQUIRED, acq.GetItemState(item)));
            Assert.Throws<FeatureUnavailableException>(() => acq.StartOrContinue());
        }

        [Fact]
        public void ItemListenersGetEachChange()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_RIGHT_FOUR);

            Step(acq);

            foreach (List<ItemStateData> change in events.Items)
                Assert.Equal(RightFour, change.Select(d => d.GetType()).ToArray());
            // The first item's state passes through IN_ACQUISITION, IN_PROCESS and OK, one
            // notification each.
            Assert.Equal(new[] { S.IN_ACQUISITION, S.IN_PROCESS, S.OK }, events.Items.Select(c => c[0].GetState()).ToArray());
            Assert.Equal(S.OK, acq.GetItemState(T.BIOITEM_TYPE_FLAT_RIGHT_RING));
            Assert.Equal(S.OUT_OF_SCENARIO, acq.GetItemState(T.BIOITEM_TYPE_FLAT_LEFT_RING));
        }

        [Fact]
        public void MissingFingersAreNotCaptured()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_ALL);
            acq.SetItemAsPermanentlyUnavailable(T.BIOITEM_TYPE_FLAT_RIGHT_FORE, true);
            acq.SetItemAsTemporarlyUnavailable(T.BIOITEM_TYPE_FLAT_LEFT_THUMB, true);
            acq.SetItemAsTemporarlyUnavailable(T.BIOITEM_TYPE_FLAT_RIGHT_THUMB, true);

            // With both thumbs marked unavailable, two rounds complete the acquisition, and the
            // missing forefinger never enters IN_ACQUISITION.
            Step(acq);
            Step(acq);

            Assert.Equal(AcquisitionState.COMPLETED, acq.GetAcquisitionState());
            Assert.Equal(S.UNAVAILABLE_PERMANENTLY, acq.GetItemState(T.BIOITEM_TYPE_FLAT_RIGHT_FORE));
            Assert.DoesNotContain(events.Items.SelectMany(c => c), d => d.GetType() == T.BIOITEM_TYPE_FLAT_RIGHT_FORE && d.GetState() == S.IN_ACQUISITION);
            Assert.Equal(S.OK, acq.GetItemState(T.BIOITEM_TYPE_FLAT_RIGHT_MIDDLE));
            Assert.Throws<ParameterErrorException>(() => acq.CycleItemState(T.BIOITEM_TYPE_HAND_LEFT));
        }

        [Fact]
        public void CyclingAndClearingAvailability()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_LEFT_FOUR);
            T item = T.BIOITEM_TYPE_FLAT_LEFT_RING;
            List<S> seen = new List<S>();
            for (int i = 0; i < 3; i++) { acq.CycleItemState(item); seen.Add(acq.GetItemState(item)); }
            acq.SetItemAsTemporarlyUnavailable(item, true);
            acq.SetItemAsPermanentlyUnavailable(item, false);
            seen.Add(acq.GetItemState(item));
            acq.SetItemAsTemporarlyUnavailable(item, false);
            seen.Add(acq.GetItemState(item));

            Assert.Equal(new[] { S.UNAVAILABLE_TEMPORARLY, S.UNAVAILABLE_PERMANENTLY, S.UNACQUIRED, S.UNAVAILABLE_TEMPORARLY, S.UNACQUIRED }, seen.ToArray());
            // Six calls produce five notifications: clearing the permanent mark on an item that is
            // only temporarily unavailable changes nothing.
            Assert.Equal(5, events.Items.Count);
        }

        [Fact]
        public void LowQualityIsRetakenThenBypassed()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_RIGHT_FOUR, "OPTION/TOOLS_QUALITY=70");

            Step(acq);
            int firstKo = RightFour.Count(i => acq.GetItemState(i) == S.KO_BYPASSABLE);
            AcquisitionInformation afterFirst = acq.GetAcquisitionInformation();
            Assert.Equal(AcquisitionInformation.WAITING_RIGHT_SLAP, Step(acq));
            int secondKo = RightFour.Count(i => acq.GetItemState(i) == S.KO_BYPASSABLE);
            acq.BypassControls(new AcquisitionDescriptor(AcquisitionType.SLAP_RIGHT_FOUR));

            Assert.Equal(AcquisitionInformation.CONTROL_LOW_QUALITY, afterFirst);
            Assert.Equal(AcquisitionState.COMPLETED, acq.GetAcquisitionState());
            // Requires the retake to fix some items but not all, which assumes at least two KO
            // items after the first round.
            Assert.InRange(secondKo, 1, firstKo - 1);
            Assert.Equal(secondKo, RightFour.Count(i => acq.GetItemState(i) == S.KO_BYPASSED));
        }

        [Fact]
        public void BypassOnlyTouchesTheChosenItems()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_ALL, "OPTION/TOOLS_QUALITY=101");
            Step(acq);
            AcquisitionDescriptor some = new AcquisitionDescriptor();
            some.SetItemActivation(T.BIOITEM_TYPE_FLAT_RIGHT_FORE, true);

            acq.BypassControls(some);
            AcquisitionInformation stillKo = acq.GetAcquisitionInformation();
            // Bypassing only the forefinger leaves the prompt at CONTROL_LOW_QUALITY. Only the
            // full descriptor moves the acquisition on to the left slap.
            acq.BypassControls(new AcquisitionDescriptor(AcquisitionType.SLAP_ALL));

            Assert.Equal(AcquisitionInformation.CONTROL_LOW_QUALITY, stillKo);
            Assert.Equal(AcquisitionInformation.WAITING_LEFT_SLAP, acq.GetAcquisitionInformation());
            Assert.Equal(AcquisitionState.WAITING_FOR_ACTION, acq.GetAcquisitionState());
        }

        [Fact]
        public void ListenersMayUnregisterThemselvesWhileTold()
        {
            Leaver leaver = new Leaver();
            // The leaver is registered first, on an acquisition opened by a separate Recorder.
            // StartOrContinue must still reach events afterwards, and the leaver must be called
            // three times.
            Acquisition acq = leaver.Acquisition = new Recorder().Open(AcquisitionType.SLAP_RIGHT_FOUR);
            acq.RegisterAcquisitionStateListener(leaver);
            acq.RegisterItemStateListener(leaver);
            acq.RegisterLiveListener(leaver);
            acq.RegisterAcquisitionStateListener(events);
            acq.RegisterItemStateListener(events);
            acq.RegisterLiveListener(events);

            acq.StartOrContinue();

            Assert.Equal(3, leaver.Told);
            Assert.Equal(2, events.Frames.Count);
            Assert.NotEmpty(events.States);
            Assert.NotEmpty(events.Items);
        }

        [Fact]
        public void CloseTellsEachListenerOnceAndNothingAfter()
        {
            Acquisition acq = events.Open(AcquisitionType.SLAP_ALL);
            Recorder gone = new Recorder();
            acq.RegisterAcquisitionStateListener(gone);
            acq.UnregisterAcquisitionStateListener(gone);

            acq.Close();
            acq.StartOrContinue();
            acq.GetCore().Close();

            // Closing delivers three Closing calls to events, and the StartOrContinue after Close
            // records no state. Gone, which was unregistered before Close, receives nothing.
            Assert.Equal(3, events.Closings);
            Assert.Empty(events.States);
            Assert.Equal(0, gone.Closings);
            // Assert.Throws matches the exact type, so these calls must throw a plain Exception
            // and not a subclass.
            Assert.Throws<Exception>(() => acq.RegisterItemStateListener(null));
            Assert.Throws<Exception>(() => acq.UnregisterLiveListener(null));
        }
    }
}
