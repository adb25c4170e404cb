using System;
using System.Collections.Generic;


using Android.Content;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using Quaranor.Core;

namespace Quaranor.Core.Droid.Adapters
{
	/// <summary>
	/// Wraps a base adapter and interleaves section header rows. Headers use view type 0, and base
	/// view types are shifted up by one.
	/// </summary>
	public class SimpleSectionedRecyclerViewAdapter : RecyclerView.Adapter {

        /// <summary>
        /// FirstPosition is in base adapter positions. SectionedPosition is in this adapter's
        /// positions and is assigned by the Sections setter.
        /// </summary>
        public class Section
        {
            public int FirstPosition { get; }
            public int SectionedPosition { get; set; }
            public string Title { get; }
        }

        public class SectionViewHolder : RecyclerView.ViewHolder
        {
            public TextView Title { get; private set; }

            public SectionViewHolder(View view, int mTextResourceid) : base(view)
            {
                Title = (TextView)view.FindViewById(mTextResourceid);
            }
        }

        private class SimpleDataObserver : RecyclerView.AdapterDataObserver
        {
            private SimpleSectionedRecyclerViewAdapter _adapter;
            public SimpleDataObserver(SimpleSectionedRecyclerViewAdapter adapter)
            {
                _adapter = adapter;
            }

            public override void OnChanged()
            {
                // An empty base adapter makes ItemCount 0, which hides the headers as well.
                _adapter.mValid = _adapter.mBaseAdapter.ItemCount > 0;
                _adapter.NotifyDataSetChanged();
            }

            public override void OnItemRangeChanged(int positionStart, int itemCount)
            {
                _adapter.mValid = _adapter.mBaseAdapter.ItemCount > 0;
                // Mapped to this adapter's positions; the range also covers headers between its
                // first and last item.
                var start = _adapter.PositionToSectionedPosition(positionStart);
                _adapter.NotifyItemRangeChanged(start, _adapter.PositionToSectionedPosition(positionStart + itemCount - 1) - start + 1);
            }

            // Headers stay at their sectioned positions while inserted or removed rows move the
            // rest, which no range notice describes, so the whole list is redone.
            public override void OnItemRangeInserted(int positionStart, int itemCount)
            {
                _adapter.mValid = _adapter.mBaseAdapter.ItemCount > 0;
                _adapter.NotifyDataSetChanged();
            }

            public override void OnItemRangeRemoved(int positionStart, int itemCount)
            {
                _adapter.mValid = _adapter.mBaseAdapter.ItemCount > 0;
                _adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// The context.
        /// </summary>
        private readonly Context mContext;

        /// <summary>
        /// The layout inflater for our section views, provided by the framework.
        /// </summary>
        private readonly LayoutInflater mLayoutInflater;

        /// <summary>
        /// The section layout resource id. 
        /// </summary>
        private readonly int mSectionResourceId;

        /// <summary>
        /// The text view id.
        /// </summary>
        private readonly int mTextResourceId;


        private const int SectionType = 0;

        /// <summary>
        /// The base adapter.
        /// </summary>
        private RecyclerView.Adapter mBaseAdapter;

        /// <summary>
        /// Flag determining whether we're valid.
        /// </summary>
        private bool mValid = true;

        /// <summary>
        /// The stored sections.
        /// </summary>
        private IDictionary<int, Section> mSections =  new Dictionary<int, Section>();

        /**
 * Constructor holding the layout and view resource ids, as well as the context and 
 * the base adapter. All calls will be choreographed and called after the regular
 * adapter.
 * 
 * The section layout must include an inner view with the id passed to the constructor
 *
 * @param context the context
 * @param sectionResourceId the layout resource id
 * @param textResourceId the text id
 * @param baseAdapter the base adapter
 */
	public SimpleSectionedRecyclerViewAdapter(Context context, int sectionResourceId, int textResourceId, RecyclerView.Adapter baseAdapter) {
		mLayoutInflater = (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
		mSectionResourceId = sectionResourceId;
		mTextResourceId = textResourceId;
		mBaseAdapter = baseAdapter;
		mContext = context;
		mBaseAdapter.RegisterAdapterDataObserver(new SimpleDataObserver(this));
	}

        /// <summary>
        /// Sets the sections.
        /// </summary>
        /// <value>The sections.</value>
        public Section[] Sections {
		set {
			mSections.Clear();

			// Sorts a copy so the caller's array order is untouched. The Section objects
			// themselves are still updated.
			var sorted = new Section[value.Length];
			Array.Copy(value, sorted, value.Length);
			Array.Sort(sorted, (x, y) =>  x.FirstPosition == y.FirstPosition ? 0 : x.FirstPosition < y.FirstPosition ? -1 : 1);

			// Each earlier header pushes later rows down by one. Sections at 0 and 3 land at 0 and
			// 4, with items 0 to 2 at 1 to 3.
			var offset = 0;
			foreach(var section in sorted) {
				section.SectionedPosition = section.FirstPosition + offset;
				// Keys strictly increase, so Add never meets a duplicate. Equal FirstPosition
				// values become consecutive headers.
				mSections.Add(section.SectionedPosition, section);
				++offset;
			}
			NotifyDataSetChanged();
		}
	}

public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int typeView) {

    switch (typeView)
    {
        case SectionType:
            var view = LayoutInflater.From(mContext).Inflate(mSectionResourceId, parent, false);
            return new SectionViewHolder(view, mTextResourceId);
    }
    // Undoes the +1 shift from GetItemViewType so the base adapter sees its own view type.
    return mBaseAdapter.OnCreateViewHolder(parent, typeView-1);
}



		public override void OnBindViewHolder(RecyclerView.ViewHolder sectionViewHolder, int position)
		{
			if(IsSectionHeaderPosition(position))
			{
				if (mSections.TryGetValue(position, out Section section))
		        {
                    ((SectionViewHolder)sectionViewHolder).Title.Text = section.Title;
				}
			}
			else
			{
				mBaseAdapter.OnBindViewHolder(sectionViewHolder, SectionedPositionToPosition(position));
			}
		}

        public override int GetItemViewType(int position)
        {
            // The +1 shift keeps a base view type of 0 from colliding with SectionType.
            return IsSectionHeaderPosition(position) ? SectionType : mBaseAdapter.GetItemViewType(SectionedPositionToPosition(position)) + 1;
        }

        /**
 * Maps a position from the base adapter's position space to the section adapter's
 * position space.
 *
 * @param position the position in the base adapter's position space
 * @return the equivalent section controller's position
 */
public int PositionToSectionedPosition(int position) {
	int offset = 0;
	var sections = new List<int>(mSections.Keys);
	sections.Sort();
	// Counts headers whose FirstPosition is at or before the position. With sections at 0 and 3,
	// base position 3 maps to 3 + 2 = 5.
	foreach(var section in sections) {
		if(mSections.TryGetValue(section, out Section value) && value.FirstPosition > position)
		{
			break;
		}
		++offset;
	}
	return position + offset;
}

/**
 * Maps a position from the section adapter's position space to the base adapter's
 * position space.
 *
 * @param sectionedPosition the position in the section adapter's position space
 * @return the equivalent base adapter's position
 */
public int SectionedPositionToPosition(int sectionedPosition) {
	if(IsSectionHeaderPosition(sectionedPosition)) {
		// A header has no base position and maps to ListView.InvalidPosition.
		return ListView.InvalidPosition;
	}

	int offset = 0;
		var sections = new List<int>(mSections.Keys);
    sections.Sort();
    foreach (var section in sections) {
		// Subtracts one for each header at or before the position. Sectioned 5 maps to 5 - 2 = 3
		// with headers at 0 and 4.
		if(mSections.TryGetValue(section, out Section value) && value.SectionedPosition > sectionedPosition)
		{
			break;
		}
		--offset;
	}
	return sectionedPosition + offset;
}

        public bool IsSectionHeaderPosition(int position)
        {
            return mSections.ContainsKey(position) && mSections[position] != null;
        }

        public override long GetItemId(int position) {
	
		if(!IsSectionHeaderPosition(position)) {
			return mBaseAdapter.GetItemId(SectionedPositionToPosition(position));
		}
		// Header IDs count down from long.MaxValue, one per position. Position 4 gives
		// long.MaxValue - 4.
		return long.MaxValue - position;
	}


	public override int ItemCount {
		get {
			if(!mValid)
			{
				return 0;
			}
			// One extra row per section.
			return mBaseAdapter.ItemCount+ mSections.Count;
		}
	}

 
}
}
